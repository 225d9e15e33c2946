using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Libs;
using SolvoTix;
using System;

namespace RenteNix
{
	public partial class QuestInfoWindow : MonoBehaviourGM 
	{
		[Serializable]
		public class PredefinedDepths
		{
			public int spinsQuest=2;
			public int tournamentWinsQuest=2;
			public int bigWinQuest=2;
			public int mysteryWinQuest=2;
			public int riskGameWinsMaxQuest=2;
			public int riskGameWinsQuest=2;
			public int superWildQuest=2;
			public int specialGameMegaWinQuest=2;
			public int bonusGameShownQuest=2;
		}

		public PredefinedDepths depths=new PredefinedDepths();

		// Tk2dSprites
		[Space(10.0f)]
		public tk2dClippedSprite 		progressBar;
		public tk2dTextMesh 		progressBarText;
		public tk2dUIItem 				claimButton;
		public tk2dTextMesh				claimText;
		public tk2dTextMesh				description;
		public tk2dCameraAnchor 		anchor;
		public tk2dUIItem 				closeButton;

		// Queue of quests we have to show
		private Queue<RoyalQuest> questQueue=new Queue<RoyalQuest>();

		// Quests royal in a dictionary for easier access
		private Dictionary<GlobalStatsConstants,RoyalQuest> royalQuests=new Dictionary<GlobalStatsConstants, RoyalQuest>();

		// Flicker prevention for between show/hide, this is needed for a better coroutine
		private bool hidden=true;
		private RoyalQuest current;

		// Internal shennanigans
		private bool stopped=false;
		private bool close=false;
		private bool beingShown=false;

		// Awake needs to be called before start for those Sprite overriden positions to be correctly setup		
		void Awake()
		{
			// Every reference is checked here so a missing inspector link fails at load rather
			// than on the first quest event.
			Assert.IsAssigned(progressBar);
			Assert.IsAssigned(progressBarText);
			Assert.IsAssigned(claimButton);
			Assert.IsAssigned(description);
			Assert.IsAssigned(anchor);
			Assert.IsAssigned(claimText);
			Assert.IsAssigned(closeButton);

			// Our anchor needs a correct offsetY
			anchor.SetOffsetY(50.0f);
		}

		/// <summary>
		/// Every stat handled in CheckProgressValueToAdd needs an entry here, or its dictionary
		/// lookup throws. List.Find returns null when no quest has that statName, and
		/// CheckProgressValue would then fail on it.
		/// </summary>
		void Start ()
		{
			// And enable all our quest handling to be reactive
			royalQuests[GlobalStatsConstants.SPINS]=gm.quests.royalQuests.Find(q=>q.statName=="SPINS");
			royalQuests[GlobalStatsConstants.TOURNAMENT_WINS]=gm.quests.royalQuests.Find(q=>q.statName=="TOURNAMENT_WINS");
			royalQuests[GlobalStatsConstants.BIG_WIN]=gm.quests.royalQuests.Find(q=>q.statName=="BIG_WIN");
			royalQuests[GlobalStatsConstants.MULTI_WIN]=gm.quests.royalQuests.Find(q=>q.statName=="MULTI_WIN");
			royalQuests[GlobalStatsConstants.MYSTERY_WIN]=gm.quests.royalQuests.Find(q=>q.statName=="MYSTERY_WIN");
			royalQuests[GlobalStatsConstants.RISK_GAME_WINS_MAX]=gm.quests.royalQuests.Find(q=>q.statName=="RISK_GAME_WINS_MAX");
			royalQuests[GlobalStatsConstants.RISK_GAME_WINS]=gm.quests.royalQuests.Find(q=>q.statName=="RISK_GAME_WINS");
			royalQuests[GlobalStatsConstants.RISK_GAME_WINS_3]=gm.quests.royalQuests.Find(q=>q.statName=="RISK_GAME_WINS_3");
			royalQuests[GlobalStatsConstants.SUPER_WILD]=gm.quests.royalQuests.Find(q=>q.statName=="SUPER_WILD");
			royalQuests[GlobalStatsConstants.SPECIAL_GAME_MEGAWIN]=gm.quests.royalQuests.Find(q=>q.statName=="SPECIAL_GAME_MEGAWIN");
			royalQuests[GlobalStatsConstants.BONUS_GAME_SHOWN]=gm.quests.royalQuests.Find(q=>q.statName=="BONUS_GAME_SHOWN");

			Enable();
		}

		void AddQuestToQueue(RoyalQuest rq)
		{
			questQueue.Enqueue(rq);
			TryShow();
		}

		/// <summary>
		/// Enable and Disable must stay paired. Each += here needs the matching -= or a click fires
		/// the handler more than once.
		/// </summary>
		void Enable()
		{
			// Enable the button
			claimButton.enabled=true;
			claimButton.OnClick+=GoToQuestMenu;

			closeButton.enabled=true;
			closeButton.OnClick+=Close;
		}

		void Disable()
		{
			// Disable the button
			claimButton.enabled=false;
			claimButton.OnClick-=GoToQuestMenu;

			closeButton.enabled=false;
			closeButton.OnClick-=Close;

		}

		/// <summary>
		/// This only sets the flag and the window to open when the next scene starts. It does not
		/// load a scene itself.
		/// </summary>
		void GoToQuestMenu()
		{
			// We came back from quest, force the popup to appear
			Storage.SetBool("tut_home_quest",true);

			// Open the window at scene start
			GameManagerStatics.openWindowAtSceneStart=WindowType.questsMenu;
		}

		// This method should be safe even when called ten times over !
		IEnumerator ShowInfo()
		{
			// Reset before waiting, so a Hide from an earlier run does not cancel this one. A Hide
			// during the wait still does.
			stopped=false;

			// If we are already being shown, then wait until that is over
			while (beingShown)
			{
				yield return new WaitForEndOfFrame();
			}

			// Mark us as being shown
			beingShown=true;

			// As long as we have something to do.
			while (questQueue.Count>0 && !stopped)
			{
				// Get the current
				current=questQueue.Dequeue();
				
				// Update panel content
				UpdatePanel();

				// Show it
				yield return StartCoroutine(ShowCurrentQuestInfo(3.4f));

				// Hide it
				yield return StartCoroutine(HideCurrentQuestInfo());
			}

			// stopped stays as it is, so a Hide also ends a ShowInfo waiting on beingShown; TryShow
			// clears it. Reset at the end so any such waiting run can take over the queue.
			beingShown=false;
		}

		// Public direct methods for outside
		public void TryShow()
		{
			stopped=false;
			StartCoroutine(ShowInfo());
		}

		public void Hide()
		{
			stopped=true;
		}

		public void Close()
		{
			close=true;
		}

		// Two methods which purpose is to be called from outside
		// maybeProgressValue gives a valid chance that whatever we have achieved can show with a progress bar
		// What happens here is that we track the UI stuff which may represent the progress bar for something which was achieved at any moment
		// in our quest
		public void CheckProgressValueToAdd(GlobalStatsConstants statName)
		{
			// Every case is the same test. A new quest stat needs a case here and an entry in
			// Start, and stats without one are ignored.
			switch(statName)
			{
				case GlobalStatsConstants.SPINS:
				{
					if (CheckProgressValue(GlobalStatsConstants.SPINS))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.SPINS]);
					}
					break;
				}
				case GlobalStatsConstants.TOURNAMENT_WINS:
				{
					if (CheckProgressValue(GlobalStatsConstants.TOURNAMENT_WINS))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.TOURNAMENT_WINS]);
					}
					break;
				}
				case GlobalStatsConstants.BIG_WIN:
				{
					if (CheckProgressValue(GlobalStatsConstants.BIG_WIN))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.BIG_WIN]);
					}
					break;
				}		
				case GlobalStatsConstants.MYSTERY_WIN:
				{
					if (CheckProgressValue(GlobalStatsConstants.MYSTERY_WIN))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.MYSTERY_WIN]);
					}
					break;
				}
				case GlobalStatsConstants.RISK_GAME_WINS_MAX:
				{
					if (CheckProgressValue(GlobalStatsConstants.RISK_GAME_WINS_MAX))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.RISK_GAME_WINS_MAX]);
					}
					break;
				}	
				case GlobalStatsConstants.RISK_GAME_WINS:
				{
					if (CheckProgressValue(GlobalStatsConstants.RISK_GAME_WINS))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.RISK_GAME_WINS]);
					}
					break;
				}		
				case GlobalStatsConstants.RISK_GAME_WINS_3:
				{
					if (CheckProgressValue(GlobalStatsConstants.RISK_GAME_WINS_3))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.RISK_GAME_WINS_3]);
					}
					break;
				}
				case GlobalStatsConstants.SUPER_WILD:
				{
					if (CheckProgressValue(GlobalStatsConstants.SUPER_WILD))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.SUPER_WILD]);
					}
					break;
				}
				case GlobalStatsConstants.SPECIAL_GAME_MEGAWIN:
				{
					if (CheckProgressValue(GlobalStatsConstants.SPECIAL_GAME_MEGAWIN))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.SPECIAL_GAME_MEGAWIN]);
					}
					break;
				}
				case GlobalStatsConstants.BONUS_GAME_SHOWN:
				{
					if (CheckProgressValue(GlobalStatsConstants.BONUS_GAME_SHOWN))
					{
							AddQuestToQueue(royalQuests[GlobalStatsConstants.BONUS_GAME_SHOWN]);
					}
					break;
				}
				case GlobalStatsConstants.MULTI_WIN:
				{
					if (CheckProgressValue(GlobalStatsConstants.MULTI_WIN))
					{
						AddQuestToQueue(royalQuests[GlobalStatsConstants.MULTI_WIN]);
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}

		bool CheckProgressValue(GlobalStatsConstants questType)
		{
			if (gm.ActualLevel<gm.QuestUnlockLevel)
			{
				return false;
			}

			// The cast drops any fraction of the stored stat.
			int statValue=(int)gm.globalStats.GetStat(royalQuests[questType].statName);

			// Just in case, no point to found values at zero
			if (statValue==0)
			{
				// At zero the modulo test below would always pass, so this keeps an untouched
				// quest from showing.
				return false;
			}
			
			int actualAchievedLevel=royalQuests[questType].GetAchievedLevel(statValue);
			int actualClaimedLevel=royalQuests[questType].ClaimedLevel;
			
			// Now there are certain situations to take in mind, If the quest is done, we cannot show a progress bar
			// normally !!!!!!, We don't calculate anything then and just show them at their end
			// some of them already claimed, which claimed just means literally to acquire the reward, the player however
			// can avoid the reward also. Basically we don't want to show this progress but we have to
			// give a proper context about what we have to show regarding achievements.
			
			int valueToCheck;
			int increment=0;

			// When the quest is done, the target is the end value of the last claimed level.
			if (royalQuests[questType].IsDone(actualAchievedLevel))
			{
				valueToCheck=royalQuests[questType].GetEndValue(actualClaimedLevel-1);
				increment=royalQuests[questType].GetInfoValue(actualClaimedLevel-1);
			}
			else
			{
				// This does happen
				bool complex=actualAchievedLevel<=actualClaimedLevel;
				// The target level is the lower of the achieved and claimed levels. UpdatePanel
				// makes the same choice and must stay in step with this.
				if (complex)
				{
					valueToCheck=royalQuests[questType].GetEndValue(actualAchievedLevel);
					increment=royalQuests[questType].GetInfoValue(actualAchievedLevel);
				}
				else
				{
					valueToCheck=royalQuests[questType].GetEndValue(actualClaimedLevel);
					increment=royalQuests[questType].GetInfoValue(actualClaimedLevel);
				}
			}

			// First condition, if we are past the value to check, then we don't show it, pretty logic
			if (valueToCheck<statValue)
			{
				// Past the target there is nothing to show until the levels move on.
				return false;
			}

			// Great, now, we got a valid value, time to determine if this is a proper stage for showing it.
			// First event, reached the goal
			if 
			(
					statValue==valueToCheck-1
				||	statValue==valueToCheck
			)
			{
				// Draw this one and get out
				royalQuests[questType].lastValidShowValue=statValue;
				return true;
			}

			// We didn't reach it, must be a bit more calculated, first if we have an increment, and does it reach any of its multiples ?
			if(increment<=0)
			{
				// This guard also keeps the modulo below from dividing by zero.
				return false;
			}

			// Each step of the increment shows. With increment 25 and end 100, stats of 25, 50 and
			// 75 show.
			if (statValue%increment==0)
			{
				royalQuests[questType].lastValidShowValue=statValue;
				return true;
			}

			// Simply don't do anything
			return false;
		}

		void UpdatePanel()
		{
			// Extremely necessary for safety
			if (current==null)
			{
				return;
			}

			int statValue=(int)gm.globalStats.GetStat(current.statName);
			int actualAchievedLevel=current.GetAchievedLevel(statValue);
			int actualClaimedLevel=current.ClaimedLevel;

			// Now there are certain situations to take in mind, If the quest is done, we cannot show a progress bar
			// normally !!!!!!, We don't calculate anything then and just show them at their end
			// some of them already claimed, which claimed just means literally to acquire the reward, the player however
			// can avoid the reward also. Basically we don't want to show this progress but we have to
			// give a proper context about what we have to show regarding achievements.
			if (current.IsDone(actualAchievedLevel))
			{
				// A done quest passes the live stat, not lastValidShowValue.
				SetToLevel(statValue,actualClaimedLevel-1);
			}
			else
			{
				// This does happen
				bool complex=actualAchievedLevel<=actualClaimedLevel;
				if (complex)
				{
					SetToLevel(current.lastValidShowValue,actualAchievedLevel);
				}
				else
				{
					SetToLevel(current.lastValidShowValue,actualClaimedLevel);
				}
			}
		}

		void SetToLevel(int statValue,int lvl)
		{
			if (current==null)
			{
				return;
			}

			int endValue=current.GetEndValue(lvl);

			// Which means we are on the done state.
			description.text=string.Format(CTranslation.Instance.GetText("Quests."+current.statName),Utils.GetNumber(endValue));
			description.transform.localScale=new Vector3(current.textScale,current.textScale,1.0f);

			// Only an exact match gives the full bar and Claim. Any other value gives a partial
			// bar and GetInfo.
			if (statValue==endValue)
			{
				progressBarText.text=CTranslation.Instance.GetText("Base.Completed");
				claimText.text=CTranslation.Instance.GetText("Base.Claim");
				progressBar.ClipRect=new Rect(0.0f,0.0f,1.0f,1.0f);
			}
			else
			{
				// We have values here !
				progressBarText.text=Utils.GetNumber(statValue)+" / "+Utils.GetNumber(endValue);
				// Clamp01 keeps the clip width within the sprite. For 75 of 100 the bar is clipped
				// to 0.75.
				float pos=Mathf.Clamp01((float)statValue/(float)endValue);
				progressBar.ClipRect=new Rect(0.0f,0.0f,pos,1.0f);
				claimText.text=CTranslation.Instance.GetText("Base.GetInfo");
			}
		}
	}
}
