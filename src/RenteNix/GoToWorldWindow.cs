/*
 * Fills a fixed array of world slots from gm.worlds each time SetWorld receives the current world.
 * Slot 0 is a mirrored entry aimed at world index 0, or a disabled coming-soon tile when gm.worlds
 * is empty. Each later slot i matches gm.worlds[i] by index and shows either coming soon for a
 * null entry or sprite "world_" + i with a download button while not yet downloaded.
 */
using UnityEngine;
using RenteNix;

namespace RenteNix
{
	public class GoToWorldWindow : Window
	{		
		public HomeController homeController;
		
		public WorldItem[] worlds;
		
		private World currentWorld;
		private int indexOfWorld;
		
		public World CurrentWorld
		{
			get { return currentWorld; }
		}
		
		public tk2dSpriteCollectionData worldInfoCollectionData;
		
		public override void Awake()
		{
			base.Awake();            
			
			Libs.Assert.IsAssigned(worldInfoCollectionData);
		}
		
		private void Start()
		{
			Libs.Assert.IsAssigned(homeController);
		}

		public void SetWorld(World world)
		{
			// Stored before SetIcons, which hands it to every live slot.
			currentWorld = world;
			SetIcons();			
		}
		

		
		private void SetIcons()
		{
			if(worlds.Length == 0)
				return;
			if(gm.worlds.Count == 0)
			{
				worlds[0].worldIcon.SetSprite(worldInfoCollectionData, "Map_comingSoon");
				worlds[0].enabled = false;
				worlds[0].GotoWorldWindow = this;
				worlds[0].anotherWorldButton.gameObject.SetActive(false);
				worlds[0].downloadButton.gameObject.SetActive(false);
			}
			else
			{			
				worlds[0].worldIcon.SetSprite(worldInfoCollectionData, "world_prev");
				
				// A negative X scale mirrors slot 0's button.
				worlds[0].anotherWorldButton.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
				
				worlds[0].GotoWorldWindow = this;
				worlds[0].gotoSpecific = true;
				worlds[0].gotoWorldIndex = 0;				
											
				worlds[0].world = currentWorld;
				worlds[0].CheckWorld();					
			}
			
			// Indexes gm.worlds directly, so it must hold at least as many entries as the slot
			// array.
			for(int i = 1; i < worlds.Length;i++)
			{
				if(gm.worlds[i] == null)			
				{
					worlds[i].worldIcon.SetSprite(worldInfoCollectionData, "Map_comingSoon");
					worlds[i].enabled = false;
					worlds[i].GotoWorldWindow = this;
					worlds[i].anotherWorldButton.gameObject.SetActive(false);
					worlds[i].downloadButton.gameObject.SetActive(false);
				}
				else
				{				
					worlds[i].worldIcon.SetSprite(worldInfoCollectionData, "world_" + i);	
					worlds[i].anotherWorldButton.gameObject.SetActive(true);
					
						
					worlds[i].GotoWorldWindow = this;
					worlds[i].gotoSpecific = true;
					worlds[i].gotoWorldIndex = i;
					
					worlds[i].downloadButton.gameObject.SetActive(!worlds[i].IsDownloaded());
										
					// Each slot gets the current world before CheckWorld runs.
					worlds[i].world = currentWorld;
					worlds[i].CheckWorld();		
						
				}
			}			
		}

	}
}
