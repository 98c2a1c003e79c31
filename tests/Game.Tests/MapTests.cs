/*
 * Checks how wall lines from a level file become points and circles.
 */
using UnityEngine;
using Xunit;

public class MapTests
{
	[Fact]
	public void WallReadsPointPairsScaledByTen()
	{
		Wall wall = new Wall();
		// Values are divided by ten, so the pair 10,20 becomes (1, 2).
		Assert.True(wall.FromFileStrV0("0,0,10,0,10,20"));
		Assert.Equal(3, wall.Points.Count);
		Assert.Equal(new Vector2(1f, 2f), wall.Points[2]);
		Assert.Equal("[Wall points:3]", wall.ToString());
		wall.Destroy();
		Assert.Equal("[Wall points:0]", wall.ToString());
	}

	/// <summary>
	/// Two pairs are too few and an odd count cannot be paired.
	/// </summary>
	[Theory]
	[InlineData("0,0,10,0")]
	[InlineData("0,0,10,0,10")]
	public void WallRefusesTooFewOrUnpairedValues(string line)
	{
		Assert.False(new Wall().FromFileStrV0(line));
	}

	[Fact]
	public void CircularWallReadsCentreAndRadius()
	{
		WallCircular wall = new WallCircular();
		// 50,20,5 gives centre (5, 2) and radius 0.5; two values are not enough.
		Assert.True(wall.FromFileStrV0("50,20,5"));
		Assert.Equal(new Vector2(5f, 2f), wall.Center);
		Assert.Equal(0.5f, wall.Radius);
		Assert.False(new WallCircular().FromFileStrV0("50,20"));
	}
}
