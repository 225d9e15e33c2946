using System.Linq;
using RenteNix;
using UnityEngine;
using UnityEngine.StandIn;

namespace RenteNixHost
{
	// The prefabs the game loads by name: the tutorial and one map per world of the worlds config.
	public static class Prefabs
	{
		const float MapSize = 803f;

		public static void Register()
		{
			Player.RegisterPrefab("tutorial", Tutorial);
			int worlds = Host.Config("worlds").Elements("world").Count();
			for (int i = 0; i < worlds; i++)
			{
				int index = i;
				Player.RegisterPrefab("world" + i, () => World(index));
			}
			// Built now: a prefab built while a scene wakes up would take the scene's pending objects into the asset build.
			Resources.Load("tutorial");
			for (int i = 0; i < worlds; i++)
				Resources.Load("world" + i);
		}

		static GameObject Tutorial()
		{
			GameObject go = Prefab.Create("tutorial");
			Tutorial tut = go.AddComponent<Tutorial>();
			// The shade, the arrow and the queen with her text start hidden; each fades in with its sprite.
			tut.shade = Part(go, "shade");
			tut.arrow = Part(go, "arrow");
			tut.queen = Part(go, "queen");
			tut.tutText = Host.Obj("tutText", tut.queen.gameObject, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
			Host.Fill(go);
			Host.SetLayer(go, "tutorial");
			return go;
		}

		static AlphaHelper Part(GameObject parent, string name)
		{
			GameObject go = Host.Obj(name, parent, typeof(AlphaHelper), typeof(tk2dSprite));
			go.GetComponent<tk2dSprite>().SetSprite("tutorial_" + name);
			go.SetActive(false);
			return go.GetComponent<AlphaHelper>();
		}

		// The world: its links to the neighbour worlds, the level progress line and three parallax tiles.
		static GameObject World(int index)
		{
			GameObject go = Prefab.Create("world" + index);
			World world = go.AddComponent<World>();
			world.worldIndex = index;
			world.levelProgress = Host.Obj("levelProgress", go, typeof(LevelProgress), typeof(tk2dSprite)).GetComponent<LevelProgress>();
			MapParallax parallax = Host.Obj("parallax", go, typeof(MapParallax)).GetComponent<MapParallax>();
			for (int i = 0; i < 3; i++)
			{
				GameObject tile = Host.Obj("map" + i, parallax.gameObject, typeof(tk2dSprite));
				tile.transform.localPosition = new Vector3(512 + (i - 1) * MapSize, 384, 10);
				tile.GetComponent<tk2dSprite>().SetSprite("world" + index + "_map");
				tile.GetComponent<tk2dSprite>().scale = new Vector3(MapSize / 100, 7.68f, 1);
				parallax.transforms.Add(tile.transform);
			}
			Host.Fill(go);
			// The path to the next world leads to its link and moves into the strip with it.
			world.levelProgress.transform.SetParent(world.worldNext.transform, false);
			world.levelProgress.transform.localPosition = new Vector3(-180, -30, 0);
			if (index == 0)
			{
				Object.DestroyImmediate(world.worldPrev.gameObject);
				world.worldPrev = null;
			}
			Host.SetLayer(go, "home");
			return go;
		}
	}
}
