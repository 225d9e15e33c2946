/*
 * Runs a quest menu with three tabs (royal, in-game and collection), each holding a draggable list
 * of quest rows. Start shows the royal tab and sets each tab's pending-quest counter, whose
 * highlight animates only while the count is above zero. The royal and collection rows are built
 * from prefabs the first time their tab opens; later openings re-run Init on the same rows by
 * index. Starting to hide refreshes the home screen's credits and quest count, and finishing
 * hiding deactivates the window and saves stats.
 */
using Libs;
using UnityEngine;
using System.Collections.Generic;

namespace RenteNix
{
	public class QuestsMenuWindow : Window 
	{
		[Header("Prefabs")]
		public RoyalQuestItem royalQuestPrefab = null;
		public CollectionQuestItem collectQuestPrefab = null;

		[Header("Tabs")]
		public tk2dSprite royalTab = null;
		public tk2dTextMesh royalTabText = null;
		public Highlight royalTabNumHighlight = null;
		
		[Space(10)]
		public tk2dSprite inGameTab = null;
		public tk2dTextMesh inGameTabText = null;
		public Highlight inGameTabNumHighlight = null;
		
		[Space(10)]
		public tk2dSprite collectionTab = null;
		public tk2dTextMesh collectionTabText = null;
		public Highlight collectionTabNumHighlight = null;

		[Space(10)]
		[Header("Items")]
		public GameObject royal = null;
		public DragObject royalItems = null;
		
		[Space(10)]
		public GameObject inGame = null;
		public DragObject inGameItems = null;
		
		[Space(10)]
		public GameObject collection = null;
		public DragObject collectionItems = null;

		List<RoyalQuestItem> royals = new List<RoyalQuestItem>();
		List<CollectionQuestItem> collections = new List<CollectionQuestItem>();

		void Start()
		{
			Assert.IsAssigned(this.royal);
			Assert.IsAssigned(this.royalItems);

			Assert.IsAssigned(this.inGame);
			Assert.IsAssigned(this.inGameItems);

			Assert.IsAssigned(this.collection);
			Assert.IsAssigned(this.collectionItems);

			Assert.IsAssigned(this.royalTab);
			Assert.IsAssigned(this.inGameTab);
			Assert.IsAssigned(this.collectionTab);

			Assert.IsAssigned(this.royalTabText);
			Assert.IsAssigned(this.inGameTabText);
			Assert.IsAssigned(this.collectionTabText);

			Assert.IsAssigned(this.royalTabNumHighlight);
			Assert.IsAssigned(this.inGameTabNumHighlight);
			Assert.IsAssigned(this.collectionTabNumHighlight);

			this.ShowRoyal();
			this.RafreshTabsInfo();
		}

		public override void OnEnable()
		{
			base.OnEnable();
		}

		/// <summary>
		/// Shows the count and runs the rotating highlight only for positive counts; zero stops it.
		/// </summary>
		private void SetTabInfo(tk2dTextMesh tm, Highlight hg, int num)
		{
			tm.text = Utils.GetNumber (num);
			if (num > 0)
			{
				hg.StartEffect(HighlightMode.rotate);
			}
			else 
			{
				hg.StopEffect();
			}
		}

		public void RafreshTabsInfo()
		{
			this.SetTabInfo(this.royalTabText, this.royalTabNumHighlight, gm.quests.GetNumPendingRoyalQuests());
			this.SetTabInfo(this.inGameTabText, this.inGameTabNumHighlight, gm.quests.GetNumPendingInGameQuests());
			this.SetTabInfo(this.collectionTabText, this.collectionTabNumHighlight, gm.quests.GetNumPendingCollectionlQuests());
		}

		private void InitRoyals()
		{
			// Init only once
			int questsCount = gm.quests.royalQuests.Count;
			float position = 180.0f;
			if (this.royals.Count == 0)
			{
				RoyalQuestItem item = null;
				float questHeight = 150.0f;
				for (int i = 0; i < questsCount; ++i)
				{
					item = Instantiate<RoyalQuestItem>(this.royalQuestPrefab);
					item.transform.parent        = this.royalItems.transform;
					// Rows step 150 units down from y 180, so the third row (i 2) sits at -120;
					// Init returns the name given to the GameObject.
					item.transform.localPosition = new Vector3(-30, position - (i*questHeight), -0.2f);
					item.name = item.Init(this, i);

					this.royals.Add(item); // standard List add

					item = null;
				}
				this.royalQuestPrefab = null;
				// The drag range passed is 3 row heights (450).
				this.royalItems.InitDrag(3*questHeight, 0);
			}
			else
			{
				for (int i = 0; i < this.royals.Count; ++i)
				{
					this.royals[i].Init(this, i);
				}
			}
		}

		private void InitCollections()
		{
			int questsCount = gm.quests.collectionQuests.Count;
			float position = 130.0f;
			if (this.collections.Count == 0)
			{
				CollectionQuestItem item = null;
				float questHeight = 250.0f;
				for (int i = 0; i < questsCount; ++i)
				{
					item = Instantiate<CollectionQuestItem>(this.collectQuestPrefab);
					item.transform.parent        = this.collectionItems.transform;
					// Same layout as the royal rows, but 250 units apart from y 130, with a drag
					// range of 2 rows (500).
					item.transform.localPosition = new Vector3(-30, position - (i*questHeight), -0.2f);
					item.name = item.Init(this, i);

					this.collections.Add(item); // standard List add

					item = null;
				}
				this.collectQuestPrefab = null;
				this.collectionItems.InitDrag(2*questHeight, 0);
			}
			else
			{
				for (int i = 0; i < this.collections.Count; ++i)
				{
					this.collections[i].Init(this, i);
				}
			}
		}

		public override void OnHideWindowEnd()
		{
			// Saves stats once the hide animation has finished.
			base.gameObject.Deactivate();
			gm.SaveStats();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			
			// Clear arrays...
			Exts.ClearItems<RoyalQuestItem>   (this.royals);
			Exts.ClearItems<CollectionQuestItem>  (this.collections);
			
			// Null pointers to free and finalize memory...
			this.royalQuestPrefab = null;
			this.collectQuestPrefab = null;
		}

		private void ShowRoyal()
		{
			this.royalTab.SetSprite("TabOn");
			this.inGameTab.SetSprite("TabOff");
			this.collectionTab.SetSprite("TabOff");
			
			this.royal.Activate();
			this.inGame.Deactivate();
			this.collection.Deactivate();

			this.InitRoyals();
		}

		/// <summary>
		/// The in-game tab only switches visibility; it builds no rows.
		/// </summary>
		private void ShowInGame()
		{
			this.royalTab.SetSprite("TabOff");
			this.inGameTab.SetSprite("TabOn");
			this.collectionTab.SetSprite("TabOff");
			
			this.royal.Deactivate();
			this.inGame.Activate();
			this.collection.Deactivate();
		}

		private void ShowCollections()
		{
			this.royalTab.SetSprite("TabOff");
			this.inGameTab.SetSprite("TabOff");
			this.collectionTab.SetSprite("TabOn");
			
			this.royal.Deactivate();
			this.inGame.Deactivate();
			this.collection.Activate();
			
			this.InitCollections();
		}

		public override void OnStartWindowHide()
		{
			// Finds the home controller by tag and, if it is present, refreshes the credits and
			// quest count it shows.
			var goj = GameObject.FindGameObjectWithTag("homeController");
			if (goj)
			{
				var homeController = goj.GetComponent<HomeController>();
				if (homeController)
				{
					homeController.RefreshCredits();
					homeController.RefreshQuestNumber();
					homeController = null;
				}
				goj = null;
			}
		}
	}
}
