/*
 * Fills the info window for the machine number stored in machineToLoad each time the window is
 * shown. It loads that machine's config, sets the title and the world banner, then fills reused
 * rows from infoItems, one for each feature the machine has. InitInfoItem hands out rows by
 * advancing actItemIndex, so the number of features decides how many rows show and how tightly
 * they are spaced. The banner sprite collection is reloaded on enable only when the world index
 * has changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SolvoTix;
using Libs;

namespace RenteNix
{	
	public class MachineInfoWindow : Window
	{
		/// <summary>
		/// Chooses which existing sprite's collection a row's icon is taken from.
		/// </summary>
		enum SpriteColletionType
		{
			symbol,
			graphic,
		}

		[Space(10)]
		public tk2dTextMesh infoText;

		public GameObject infoIcon;

		public tk2dSprite banner;

		public tk2dSprite titleIcon;
		
		[Space(10)]
		public tk2dSprite symbolIcon;
		
		
		[Space(10)]
		public GameObject diamondPercents;
		public tk2dSprite leagueIcon;
		public tk2dTextMesh leagueText;
		
		/// <summary>
		/// Indexed by the actual league index, so it needs an entry for every league that gives
		/// diamond percents.
		/// </summary>
		public List<string> leagueSprites = new List<string>();
		
		
		/// <summary>
		/// Rows placed in the scene and reused on every open. InitInfoItem takes them in index
		/// order, so the list must hold as many rows as a machine can list features.
		/// </summary>
		public List<MachineInfoItem> infoItems = new List<MachineInfoItem>();
		

		int actItemIndex;

		int machineNumber = -1;

		/// <summary>
		/// Starts at -1 so that the first enable always loads a banner collection.
		/// </summary>
		int lastWorldIndex = -1;

		tk2dSpriteCollectionData bannerCollectionData;
		
		
		void Start()
		{
			Assert.IsAssigned(infoText);
			Assert.IsAssigned(infoIcon);

			Assert.IsAssigned(banner);
			
			Assert.IsAssigned(symbolIcon);
			Assert.IsAssigned(titleIcon);

			Assert.IsAssigned(diamondPercents);

		}


		public override void OnEnable()
		{
			base.OnEnable();

			InitToWorld();
		}

		/// <summary>
		/// Loads the collection named banners followed by the world index, for example banners2 for
		/// world 2, but only when the world has changed.
		/// </summary>
		public void InitToWorld()
		{
			if (lastWorldIndex != gm.WorldIndex)
			{			
				bannerCollectionData = null;

				lastWorldIndex = gm.WorldIndex;

				bannerCollectionData = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("banners" + lastWorldIndex);

				gm.UnloadAssets();
				
			}
		}
		



		/// <summary>
		/// On show, it reads the machine number before building the rows and passes the callback
		/// through unchanged. On hide, it wraps the callback so the window deactivates itself after
		/// the caller's callback runs.
		/// </summary>
		public override void ShowWindow(bool show, Action OnActionEnd)
		{
			Action tailAction = null;

			if (show)
			{
				machineNumber = GameManagerStatics.machineToLoad;

				InitWindow();

				tailAction = OnActionEnd;
			}
			else
			{
				tailAction = ()=>
				{
					if (OnActionEnd != null)
					{
						OnActionEnd();
					}
					
					gameObject.SetActive(false);
				};
			}

			base.ShowWindow(show, tailAction);
		}



		/// <summary>
		/// Takes the next unused row, activates it and fills it with a sprite from titleIcon's
		/// collection (graphic) or symbolIcon's collection (symbol). The row is returned so callers
		/// can add effects to it.
		/// </summary>
		MachineInfoItem InitInfoItem(SpriteColletionType collType, string spriteName, string txt, float scale = 1.0f)
		{
			tk2dSpriteCollectionData collectionData = null;
			MachineInfoItem item = null;
			
			switch (collType)
			{
				case SpriteColletionType.graphic:
				collectionData = titleIcon.Collection;
				break;

				case SpriteColletionType.symbol:
				collectionData = symbolIcon.Collection;
				break;
			}

			item = infoItems[actItemIndex];		
			item.gameObject.SetActive(true);
			
			item.Init(collectionData, spriteName, txt, scale);
		
			
			actItemIndex++;

			return item;
		}


		/// <summary>
		/// Adds a fresh Highlight component. InitWindow removes these on the next open, so they do
		/// not pile up on a row.
		/// </summary>
		void AddPulseHighlight(MachineInfoItem mit)
		{
			Highlight highlight = mit.icon.gameObject.AddComponent<Highlight>();
			highlight.value = 0.03f;
			highlight.StartEffect(HighlightMode.pulse);
		}

		/// <summary>
		/// Shows the diamond bonus only when the current league gives a positive percent, placing
		/// it 104 units right of and 43 units below the row. Example: 15 shows +15%.
		/// </summary>
		void SetPercentsToItem(MachineInfoItem mit, int leagueIndex, League.LeagueInfo al)
		{
			bool active = (al.diamondPercents > 0);
			diamondPercents.SetActive(active);
			
			if (active)
			{
				leagueText.text = string.Format("+{0}%", al.diamondPercents);
				leagueIcon.SetSprite(leagueSprites[leagueIndex]);


				Vector3 tmp = mit.transform.localPosition;
				tmp.x += 104;
				tmp.y -= 43;
				tmp.z = -0.6f;

				diamondPercents.transform.localPosition = tmp;
				
			}
		}

		
		/// <summary>
		/// The machine config must load before probabilities, pay lines or special items are read.
		/// Every row is hidden and stripped of its highlight before refilling, so no rows are left
		/// over from the previously shown machine.
		/// </summary>
		void InitWindow()
		{
			gm.LoadMachineConfig(machineNumber);

			MachineInfo mi = gm.machinesInfo[machineNumber];

			infoText.text = mi.name;
			Bounds infoTextBounds = infoText.GetEstimatedMeshBoundsForString(mi.name);
			// Puts the info icon 30 units left of the centred title. Example: a title 200 units
			// wide at scale 1 gives x = -130.
			float iconX = -(infoTextBounds.size.x * infoText.scale.x) * 0.5f - 30.0f; 
			infoIcon.SetLocalPositionX(iconX);
			

			banner.SetSprite(bannerCollectionData, mi.banner);


			actItemIndex = 0;
			
			foreach (MachineInfoItem infoItem in infoItems)
			{
				Highlight h = infoItem.icon.gameObject.GetComponent<Highlight>();
				
				if (h)
				{
					h.StopEffect();
					Destroy(h);
				}
				
				infoItem.gameObject.SetActive(false);
			}
			

			string chansText;
			
			// Example: a bonusGameWanted of 0.003 becomes 0.3, which is above 0.2 and at most
			// 0.39, so it falls in the normal band.
			float chansValue = gm.probabilities.bonusGameWanted * 100;
			if (chansValue <= 0.2f)
			{
				chansText = MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.LowChance");
			}
			else if (chansValue <= 0.39f)
			{
				chansText = MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.NormalChance");
			}
			else
			{
				chansText = MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.BigChance");
			}
			
			InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['G'].spriteName, chansText, 0.4f);
			
			
			int actLeagueIndex = 0;
			KeyValuePair<int, League.LeagueInfo> actLeague = gm.league.GetActualLeague(out actLeagueIndex);

			string diamondChanceText = MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.Diamonds", gm.probabilities.GetProbabilityInPercents(gm.probabilities.diamonds));
			
			MachineInfoItem item = InitInfoItem(SpriteColletionType.graphic, "diamant_big", diamondChanceText, 0.45f);
			
			AddPulseHighlight(item);
			
			SetPercentsToItem(item, actLeagueIndex, actLeague.Value);


			item = null;

			string paylinesText = MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.Paylines", gm.payLines.Lines.Count);
			
			InitInfoItem(SpriteColletionType.graphic, "PayLine", paylinesText, 1.0f);
			
			
			
			bool win2x = false;
			
			// Any win pattern whose coefficient is about 2 adds the double-win row.
			for (int i = 0; i < gm.payLines.WinPatterns.Count; i++)
			{
				if (Mathf.Approximately(gm.payLines.WinPatterns[i].coeff, 2.0f))
				{
					win2x = true;
					break;
				}
			}
			
			if (win2x)
			{
				InitInfoItem(SpriteColletionType.graphic, "win2x", MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.Win2x"), 1.0f);
			}
			
			
			// Only one wild row is added; super wild takes precedence over the multiplier wild.
			if (gm.machine.HasSuperWild)
			{
				InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['W'].spriteName, MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.SuperWild"), 0.45f);
			}
			else if (gm.machine.HasMultiplikatorWild)
			{
				string multipliersString = string.Empty;
				
				// Takes the first run of digits from each multiplier sprite name. Example: names
				// mult2 and mult3 give " 2x / 3x".
				for (int i = 0; i < gm.machine.multiplikatorSprites.Length; i++)
				{
					if (i == gm.machine.multiplikatorSprites.Length - 1)
					{
						multipliersString += string.Format(" {0}x", Regex.Match(gm.machine.multiplikatorSprites[i], @"\d+").Value);
					}
					else
					{
						multipliersString += string.Format(" {0}x /", Regex.Match(gm.machine.multiplikatorSprites[i], @"\d+").Value);
					}
				}
				
				InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['W'].spriteName, MonoSingletonPersistent<CTranslation>.Instance.GetText("MachineInfo.Multiplier", multipliersString), 0.45f);
			}
			
			
			if (gm.machine.HasMystery)
			{
				InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['M'].spriteName, "Mystery", 0.45f);
			}
			
			
			if (mi.specialGame)
			{
				MachineInfoItem mit = null;
				
				if (gm.machine.HasSpecialScatter)
				{

					string megaWinText = (mi.specialGameType == SpecialGameType.megaWin ||
					                      mi.specialGameType == SpecialGameType.megaWinProgress ? 
					                      MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.MegaWin") :
					                      MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.SpecialGame"));

					mit = InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['S'].spriteName, megaWinText, 0.4f);
				}
				else
				{
					mit = InitInfoItem(SpriteColletionType.graphic, "SpecialGame", MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.SpecialGame"), 1.0f);
				}
				
				AddPulseHighlight(mit);
			}
			
			if (gm.machine.HasCollectionItem)
			{
				InitInfoItem(SpriteColletionType.symbol, gm.machine.specialItems['C'].spriteName, MonoSingletonPersistent<CTranslation>.Instance.GetText("Machineinfo.CollectionItem"), 0.4f);
			}

			
			// Rows are laid out in pairs that share a y value, and each pair steps down by 100, or
			// by 82 when more than six rows show. Example: 7 rows give y values 150, 150, 68, 68,
			// -14, -14, -96.
			float inititalY = 150;
			float offset = (actItemIndex <= 6) ? 100 : 82;
			for (int i = 0; i < actItemIndex; i++)
			{
				infoItems [i].transform.gameObject.SetLocalPositionY(inititalY - (i / 2) * offset);
			}
		}



		public override void OnDestroy()
		{
			base.OnDestroy();

			infoItems.ClearItems<MachineInfoItem>();

			infoText = null;
			infoIcon = null;
			banner = null;
			symbolIcon = null;
			diamondPercents = null;
			leagueIcon = null;
			leagueText = null;

			bannerCollectionData = null;
		}
	}
}
