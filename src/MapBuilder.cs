using UnityEngine;

/// <summary>
/// Builds a level's map under the Game scene's "MapHolder": its hole, in world units.
/// </summary>
public static class MapBuilder
{
	public const string MAP_HOLDER = "MapHolder";

	public static HoleController FirstHole { get; private set; }

	public static Vector3 FirstHolePos { get; private set; }

	public static void Build(Level level)
	{
		GameObject mapHolder = GameObject.Find(MAP_HOLDER) ?? new GameObject(MAP_HOLDER);
		foreach (Transform child in mapHolder.transform)
		{
			Object.Destroy(child.gameObject);
		}
		FirstHole = new GameObject("Hole").AddComponent<HoleController>();
		FirstHole.transform.SetParent(mapHolder.transform);
		FirstHole.transform.position = level.HolePos;
		FirstHolePos = level.HolePos;
	}
}
