// Stand-in for the Unity engine (UnityEngine.StandIn): prefabs, GameObjects outside the scene (assets).
namespace UnityEngine.StandIn
{
	public static class Prefab
	{
		// A new asset object: no lifecycle, not found by Find; its children and components are assets too.
		public static GameObject Create(string name)
		{
			var go = new GameObject(name);
			go.assetFlag = true;
			return go;
		}

		public static bool IsPrefab(GameObject go)
		{
			return (object)go != null && go.IsAsset;
		}
	}
}
