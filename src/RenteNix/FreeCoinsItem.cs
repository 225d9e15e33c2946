/*
 * One entry in the free-coins list that shows a coin amount for its FreeCoinsEnum type and pays it
 * when the player completes the matching action: Facebook share or like, rewarded video or more
 * games. Items are either one-shot, remembered by a stored bool keyed by the item name, or timed,
 * remembered by a stored claim time; isTime is fixed in Awake from the cooldown length. A timed
 * item counts down on the local clock, then requests the server time and shows the button again
 * only if the server time confirms the cooldown has elapsed. Every payout goes through AddCoins,
 * which shows an effect, credits coins, records completion and recomputes the shown value.
 */
using System;
using UnityEngine;
using System.Collections;
using SolvoTix;

namespace RenteNix
{
	public class FreeCoinsItem : MonoBehaviourGM
	{		
		/// <summary>
		/// Recomputed by Refresh; payouts and the analytics logs read it.
		/// </summary>
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CoinsValue {get; private set;}	
		
		private string itemName;
		private FreeCoins.FreeCoinsInfo fci;
		/// <summary>
		/// Fixed in Awake: true when the type has a positive cooldown, which selects timestamp
		/// tracking over the one-shot flag.
		/// </summary>
		private bool isTime;			
		/// <summary>
		/// Set when the local countdown ends and the server time is requested; OnGetServerTime
		/// ignores events while it is false, so server time fetched for other listeners does not
		/// unlock this item.
		/// </summary>
		private bool waitingForServerTime;		
		
		public Windows windows;
		public Window freeCoinsMenu;
		[Space(10)]
		public FreeCoins.FreeCoinsEnum type;
		/// <summary>
		/// Buy-menu items use a shallower effect depth in AddCoins, and a video item there is
		/// deactivated in Awake when no video is available.
		/// </summary>
		public bool isBuyMenu;			
		
		[Space(10)]
		public CoinStore coinStore;	
		[Space(10)]
		public GameObject CFX_EffectPrefab;				
		[Space(10)]
		public tk2dTextMesh coinsText;				
		public GameObject done;
		[Space(10)]
		public tk2dUIItem getButton;
		public tk2dTextMesh timeText;						
		
		private float SecondsToNext
		{
			get 
			{
				// Video items take their cooldown from gm.freeCoins and other items from their
				// info; both are truncated to whole seconds.
				return type == FreeCoins.FreeCoinsEnum.video ? (int)gm.freeCoins.RewardVideoSeconds : (int)fci.secondsToNext;
			}
		}

		private void Awake()
		{
			Libs.Assert.IsAssigned(CFX_EffectPrefab);	
			Libs.Assert.IsAssigned(coinsText);			
			Libs.Assert.IsAssigned(done);
			Libs.Assert.IsAssigned(getButton);
			Libs.Assert.IsAssigned(timeText);
			
			itemName = gm.freeCoins.GetName(type);
			fci = gm.freeCoins.GetInfo(type);	
					
			isTime = SecondsToNext > 0;
			
			// Timed items start with the countdown text and no done mark or get button.
			if(isTime)
			{					
				done.Deactivate();
				getButton.gameObject.SetActive(false);
				timeText.Activate();
			}
			
			if(type == FreeCoins.FreeCoinsEnum.video && isBuyMenu)
			{
				if(!CheckShow())	
					this.gameObject.Deactivate();
			}	
			
			Refresh();		
		}
		
		/// <summary>
		/// A video item's visibility follows rewarded video availability; every other type is set
		/// active and returns true, with the offline text applied first when Utils.IsOffline
		/// reports offline.
		/// </summary>
		public bool CheckShow()
		{
			if(type == FreeCoins.FreeCoinsEnum.video)
			{
				bool hasVideo = AdManager.Instance.IsRewardedVideoAvailable();
				this.gameObject.SetActive(hasVideo);
				return hasVideo;
			}
			else
			{
				if(Utils.IsOffline(gameObject.name))
					SetToOffline();
				else if(isTime)
					SetToOnline();		
			
				this.gameObject.SetActive(true);
				
				return true;
			}					
		}
		
		private void OnEnable()
		{
			getButton.OnClick += GetReward;
			
			if(type == FreeCoins.FreeCoinsEnum.video)
			{
				AdManager.Instance.OnRewardVideoSucces += OnRewardVideoSuccess;			 						
				AdManager.Instance.OnRewardVideoFailed += OnRewardVideoFailed;			
			}			
										
			waitingForServerTime = false;						
			
			// Timed items listen for server time and restart the countdown on each enable.
			if(isTime)
			{
				ServerTimeInfo.Instance.OnGetServerTime += OnGetServerTime;	
					
				StartCoroutine(RefreshTime());
			}
			
			// Falls back to finding the windows controller by tag when none is assigned.
			if(!windows)
				windows = GameObject.FindWithTag("windows").GetComponent<Windows>();			
			
			Refresh();			
		}		
		
		private void OnDisable()
		{
			getButton.OnClick -= GetReward;
					
			if(type == FreeCoins.FreeCoinsEnum.video)
			{
				AdManager.Instance.OnRewardVideoSucces -= OnRewardVideoSuccess;			 						
				AdManager.Instance.OnRewardVideoFailed -= OnRewardVideoFailed;				
			}
			// Also removes the share handler that GetReward may have added, so a share that
			// completes after the item is disabled pays nothing.
			Prime31.FacebookManager.dialogCompletedWithUrlEvent -= DialogCompletedWithUrlEvent;

			if(isTime)
			{
				StopAllCoroutines();
				
				// Only unsubscribes when a ServerTimeInfo instance exists.
				if(!ServerTimeInfo.IsNull)					
					ServerTimeInfo.Instance.OnGetServerTime -= OnGetServerTime;
			}		
			
			waitingForServerTime = false;	
			
			StopAllCoroutines();
		}
		
		private void DialogCompletedWithUrlEvent(string postId)
		{	
			// An empty post id means no post was made, so nothing is paid.
			if(String.IsNullOrEmpty(postId)) return;
			
			AddCoins();
			
			// Analytics
			int coinAfterBetlevelMul = CoinsValue;
			Utils.GoogleAnalyticsFCBShareHit(null);  				
			UserActions.Instance.LogAction(UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.FCB_SHARE, coinAfterBetlevelMul);			
		}
		
		private void SetToOnline()
		{
			getButton.gameObject.SetActive(true);
			timeText.Deactivate();
		}
		
		private void SetToOffline()
		{
			getButton.gameObject.SetActive(false);
			timeText.text = CTranslation.Instance.GetText("Base.OfflineLater");
			timeText.Activate();			
		}
		
		private void OnGetServerTime(DateTime dt, bool isValid)
		{
			if(!waitingForServerTime) return;
			
			waitingForServerTime = false;
			
			if(isValid)
			{
				// ido lejarte-e?			
				DateTime dtLast = Utils.GetDateTimePref("freeCoins_t_" + itemName);			
				
				TimeSpan spectTime = dt.Subtract(dtLast);			
				
				// One second of slack: with a 3600 s cooldown and 3599.2 s since the last claim,
				// 3600.2 >= 3600 and the button returns.
				if((spectTime.TotalSeconds + 1) >= SecondsToNext)
				{
					getButton.gameObject.SetActive(true);
					timeText.Deactivate();
				}
				else
					timeText.text = CTranslation.Instance.GetText("Base.ErrorLater");
			}
			else
				timeText.text = CTranslation.Instance.GetText("Base.ErrorLater");			

		}
						
		/// <summary>
		/// The end time is fixed when the coroutine starts: last claim plus cooldown. The loop
		/// redraws every half second while both the item and its time text are active; e.g. 1 h 5
		/// min 3 s left shows "01:05:03".
		/// </summary>
		private IEnumerator RefreshTime()
		{	
			DateTime lastTime = Utils.GetDateTimePref("freeCoins_t_" + itemName);
			DateTime endTime = lastTime.AddSeconds(SecondsToNext);
						
			while(this.gameObject.activeSelf && timeText.gameObject.activeSelf)
			{
				TimeSpan diff = endTime.Subtract(DateTime.Now);
				
				if(diff.TotalSeconds <= 0 )
				{		
					// At expiry the server time is requested once and the loop ends;
					// OnGetServerTime takes over from there.
					if(!waitingForServerTime)
					{
						waitingForServerTime = true;
						timeText.text = CTranslation.Instance.GetText("Base.Loading");
						ServerTimeInfo.Instance.GetTimeFromServer();
					}	
					
					break;
				}
				
				timeText.text = string.Format ("{0,2:00}:{1,2:00}:{2,2:00}", diff.Hours, diff.Minutes, diff.Seconds);		
				
				yield return new WaitForSeconds(0.5f);
			}			
		}
		
		public void Refresh()
		{	
			// first
			if(type == FreeCoins.FreeCoinsEnum.video)
			{
				CoinsValue = gm.freeCoins.RewardVideoCoins;
				
				int times = Storage.GetInt("videoRewardChestShowNumber", 0);
				
				// The video multiplier is picked by the stored show count; e.g. 100 base coins
				// with a coefficient of 1.5 give 150 after rounding.
				float coef = ConfigGame.rewardVideoCoefs[times];
				
				CoinsValue = Mathf.RoundToInt((float)CoinsValue * coef);				
			}
			else
			{
				float x = gm.store.GetLevelCoefficient(gm.ActualLevel);  
				
				// Other types scale the reward by the level coefficient and truncate; e.g. 1.25 x
				// 300 gives 375.
				CoinsValue = (int)(x * (int)fci.reward);
			}

			if((int)fci.maxReward > 0)
				CoinsValue = Mathf.Clamp(CoinsValue, CoinsValue, fci.maxReward);
			
			coinsText.text = Utils.GetNumber(CoinsValue);
			
			// Only one-shot items swap the done mark and the button here; timed items are handled
			// by the countdown.
			if(!isTime)
			{
				bool isDone = IsDone();
				done.SetActive(isDone);
				getButton.gameObject.SetActive(!isDone);	
			}
		}
		
		private void SetDone()
		{
			if(isTime)
			{
				// The claim time is stored under the same key that RefreshTime and OnGetServerTime
				// read.
				Utils.SetDateTimePref("freeCoins_t_" + itemName, DateTime.Now);
				
				if(type == FreeCoins.FreeCoinsEnum.video)
					LeanTween.dispatchEvent(0);
		
				timeText.Activate();
				getButton.gameObject.Deactivate();	
				
				StartCoroutine(RefreshTime());	
			}
			else
			{
				Storage.SetBool("freeCoins_" + itemName, true);
			}			
		}
		
		public bool IsDone()
		{
			bool res = false;
			
			// Timed items never count as done, so FreeCoinsWindow lists them among the open items.
			if(!isTime )
				res = Storage.GetBool("freeCoins_" + itemName,false);
			
			return res;
		}
		
		private void AddCoins()
		{
			// The effect is offset by -2 on z for normal items and -0.02 for buy-menu items.
			ShowWinEffect(done.transform.position, isBuyMenu != true ? -2f : -0.02f);			
			
			if(coinStore != null)			
				coinStore.AddCredits(CoinsValue); 
			else
				gm.IncActualCredits(CoinsValue); 												

			// Completion is stored before Refresh so the refreshed item shows its done or
			// countdown state.
			SetDone();
			Refresh();
		}
		
		private void GetReward()
		{			
			// Share pays only from the dialog callback and video only from OnRewardVideoSuccess,
			// while like and more games pay at once before opening their link.
			switch(type)
			{
				case FreeCoins.FreeCoinsEnum.fcbShare: 
					Prime31.FacebookManager.dialogCompletedWithUrlEvent += DialogCompletedWithUrlEvent;
					Prime31.FacebookCombo.showFacebookShareDialog(new System.Collections.Generic.Dictionary<string, object> { { "link", gm.urls.Get("fcbPage") } });
					break;
				case FreeCoins.FreeCoinsEnum.fcbLike:
					AddCoins();		
					
					Application.OpenURL("https://www.facebook.com/exampleslotgame/");	             						
       					
					int coinAfterBetlevelMulLike = CoinsValue;
					UserActions.Instance.LogAction(UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.LIKE, coinAfterBetlevelMulLike);
					
					break;
				case FreeCoins.FreeCoinsEnum.video:					
					AdManager.Instance.ShowRewardedVideo(AdManager.RewardedVideoSource.freeCoinsItem);					
					break;
				case FreeCoins.FreeCoinsEnum.moreGames:					
					AddCoins();					
					gm.urls.OpenUrl("more_games");
					
					int coinAfterBetlevelMulMoreGames = CoinsValue;
					UserActions.Instance.LogAction(UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.MORE_GAMES, coinAfterBetlevelMulMoreGames);		
					
					break;
			}				
		}
		
		private void OnRewardVideoSuccess(AdManager.AdProvider provider, AdManager.RewardedVideoSource source) 
		{
			// AdManager events reach every subscriber, so rewards started from other sources are
			// ignored.
			if(source != AdManager.RewardedVideoSource.freeCoinsItem) return;

			AddCoins();	
			
            freeCoinsMenu.HideWindow();
            
            windows.ShowWindow(WindowType.videoRewardBooster, null, null);			
			
			if(ConfigDebug.Asset.debugMode)			
				Debug.Log("#### FreeCoinsItem OnVideoSuccess: " + provider);  
			
			UserActions.Instance.LogAction(UserActions.UserAction.BONUS_GET, (int)UserActions.BonusType.REWARD_VIDEO, CoinsValue);
					
			// Updates visibility so the item hides if no further video is available.
			CheckShow();		       
        }

        private void OnRewardVideoFailed(AdManager.AdProvider provider, AdManager.RewardedVideoSource source) 
        {
			if(source != AdManager.RewardedVideoSource.freeCoinsItem) return;
			
			Debug.Log("#### FreeCoinsItem OnRewardVideoFailed: " + provider);  
        
        	CheckShow();
        }				
		
		/// <summary>
		/// Places the effect at pos shifted by zDiff on z, parented under this item; unlike the
		/// login window's version it has no end callback.
		/// </summary>
		private void ShowWinEffect (Vector3 pos, float zDiff = -2f)
		{
			GameObject go = GameObject.Instantiate(CFX_EffectPrefab);
			go.transform.parent = this.gameObject.transform;  
			go.transform.rotation = Quaternion.identity;
			go.transform.Rotate(0f, 180f, 0f);
			pos.z += zDiff;
			go.transform.position = pos;
			go = null;
		}
	}
}
