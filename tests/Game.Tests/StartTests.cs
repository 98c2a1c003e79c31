/*
 * Boots the engine for three frames, checks the Main awake log, both singletons and a loaded
 * sound, then checks that Engine.Reset clears them.
 */
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void BootBringsUpGemAndMainAndEndsCleanly()
	{
		string log = CaptureLog(() =>
		{
			Boot();
			Engine.Run(3);
		});

		Assert.Contains("[Main] Awake", log);
		Assert.True(Gem.HasInstance);
		Assert.True(Main.HasInstance);
		Assert.Equal("SOUND_CLICK", Main.instance.MainSounds.SOUND_CLICK.name);

		Engine.Reset();
		Assert.False(Gem.HasInstance);
		Assert.False(Main.HasInstance);
	}
}
