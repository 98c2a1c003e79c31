/// <summary>
/// A direction in whole numbers, as a shot's aim is sent.
/// </summary>
public struct Vec3Int
{
	public int x;
	public int y;
	public int z;

	public Vec3Int(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
