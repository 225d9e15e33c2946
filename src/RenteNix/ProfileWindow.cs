/*
 * Drives a two-page player profile window that shows the name, a list of stat rows and the league
 * position and progress, all read from gm. OnEnable records when the window was last seen, fills
 * every panel through Refresh and subscribes the button handlers; OnDisable unsubscribes them and
 * destroys the cloned stat rows. Horizontal swipes and the arrow buttons slide the pages with
 * LeanTween, and pageMoving blocks a new slide until the outgoing tween's completion callback
 * swaps actualPage. After the show animation ends, a coroutine posts an encrypted league request
 * and either shows an error text or hands the body to ParseLeague.
 */
using System;
using SolvoTix;
using Libs;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;

namespace RenteNix
{
	public partial class ProfileWindow : Window
	{
		/// <summary>
		/// Shown only to guest players; clicking it simply hides the window.
		/// </summary>
		[Space(10)]
		public tk2dUIItem changeNameButton = null;
		public GameObject playerNameGroup = null;
		[Space(10)]
		public GameObject CFX_EffectPrefab = null;
		
		/// <summary>
		/// The two swipeable pages; Start parks page2 off-screen at x -1268 while page1 is the
		/// visible one.
		/// </summary>
		[Space(10)]
		public GameObject page1 = null;
		public GameObject page2 = null;
		public tk2dUIItem arrowLeft = null;
		public tk2dUIItem arrowRight = null;
		
		[Header("Player Info")]
		public tk2dTextMesh playerNameShadow = null;
		
		public tk2dTextMesh playerLevel = null;

		public tk2dTextMesh playerPosition = null;
		public tk2dSprite   playerPositionTrend = null;
		
		public tk2dTextMesh playerLeague = null;

		public tk2dUIItem onlineProfile = null;
		
		[Space(10)]
		public tk2dSprite    playerFoto = null;
		public tk2dSprite    playerLeagueIcon = null;

		public tk2dTextMesh playerLeaguePoints = null;
		[Header("My Stats")]
		public GameObject statsGroup = null;

		public ProfileStatItem statItem = null;
		
		[Header("League Position")]
		public DragObject leaguePositionItems = null;
		public ProfileLeaguePositionItem leaguePosItem = null;
		/// <summary>
		/// Rows polled by UpdateLeaguePositionItems and cleared in OnDestroy.
		/// </summary>
		List<ProfileLeaguePositionItem> addedItems = new List<ProfileLeaguePositionItem>(128);

		public tk2dTextMesh leaguePostionInfoText = null;

		public GameObject leaguPosFocus = null;

		[Space(10)]
		public List<ProfileLeagueItem> leagueItems = new List<ProfileLeagueItem>();

		[Header("League")]
		public tk2dTextMesh leaguePoints = null;
		
		public tk2dTextMesh leagueProgressPoints = null;
		[Space(10)]
		public tk2dSprite leagueProgressStart = null;
		public tk2dSprite leagueProgressEnd = null;
		public tk2dClippedSprite leagueProgressProgress = null;

		/// <summary>
		/// Indexed by the league position from GetActualLeague; the progress end icon uses the next
		/// index.
		/// </summary>
		public List<string> leagueSprites = new List<string>();

		[Space(10)]
		public GameObject leagueFocus = null;
		
		/// <summary>
		/// statItems holds every row made by CreateStatItem, where index 0 is always the statItem
		/// template itself; statsCreated is both the row count and the vertical slot of the next
		/// row.
		/// </summary>
		List<ProfileStatItem> statItems = new List<ProfileStatItem>();
		int statsCreated = 0;
		float statStartY = 190.0f;

		/// <summary>
		/// Swipe and slide state: actualPage is on screen, wantedPage is the page sliding in, and
		/// pageMoving is true while a slide runs.
		/// </summary>
		private GameObject actualPage = null;
		private GameObject wantedPage = null;
		private Vector2 swipeStartPos;
		private float swipeMinDist = 50.0f;
		private bool pageMoving = false;

		/// <summary>
		/// Stored as a preference, so the value survives restarts and is read by the static
		/// WannaShowProfile.
		/// </summary>
		public static DateTime ProfileWindowLastSeeen 
		{
			get
			{	
				return Utils.GetDateTimePref("profileWindowLastSeeen");
			}
			set
			{
				Utils.SetDateTimePref("profileWindowLastSeeen", value);
			}
		}

		public override void Awake()
		{
			base.Awake();
			
			Assert.IsAssigned(this.changeNameButton);
			Assert.IsAssigned(this.playerNameGroup);
			Assert.IsAssigned(this.CFX_EffectPrefab);
			Assert.IsAssigned(this.page1);
			Assert.IsAssigned(this.page2);
			Assert.IsAssigned(this.arrowLeft);
			Assert.IsAssigned(this.arrowRight);

			Assert.IsAssigned(this.playerNameShadow);
			Assert.IsAssigned(this.playerLevel);
			Assert.IsAssigned(this.playerPosition);
			Assert.IsAssigned(this.playerPositionTrend);
			Assert.IsAssigned(this.playerLeague);
			Assert.IsAssigned(this.onlineProfile);
			Assert.IsAssigned(this.playerFoto);
			Assert.IsAssigned(this.playerLeagueIcon);
			Assert.IsAssigned(this.playerLeaguePoints);

			Assert.IsAssigned(this.leagueFocus);
			
			Assert.IsAssigned(this.statsGroup);
			Assert.IsAssigned(this.statItem);
			
			Assert.IsAssigned(this.leaguePositionItems);
			Assert.IsAssigned(this.leaguePosItem);
			Assert.IsAssigned(this.leaguePostionInfoText);
			Assert.IsAssigned(this.leaguPosFocus);

			Assert.IsAssigned(this.leaguePoints);
			Assert.IsAssigned(this.leagueProgressPoints);
			Assert.IsAssigned(this.leagueProgressStart);
			Assert.IsAssigned(this.leagueProgressEnd);
			Assert.IsAssigned(this.leagueProgressProgress);
		}

		/// <summary>
		/// Unity runs Start after the first OnEnable, so the page positions set here hold before
		/// any swipe.
		/// </summary>
		void Start()
		{
			onlineProfile.gameObject.SetActive(!string.IsNullOrEmpty(gm.onlineInfo.SID));

			this.page2.SetLocalPositionX(-1268.0f);
			this.actualPage = this.page1;
		}

		public override void Update()
		{
			base.Update();

	        // Only the first touch is tracked; extra fingers are ignored.
	        if (Input.touchCount == 0)
	        {
	            return;
	        }
	        
	        Touch touch = Input.touches[0];
	        switch (touch.phase)
	        {
	            case TouchPhase.Began:
	                swipeStartPos = touch.position;
	                break;
	            
	            case TouchPhase.Ended:
		            // Only the axis differences matter. Example: a start at (100,200) and an end
		            // at (40,220) give 60 horizontal and 20 vertical; 60 beats both 20 and the 50
		            // minimum, and the negative x delta passes false, so the new page enters from
		            // the right.
		            float swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(swipeStartPos.x, 0, 0)).magnitude;
		            float swipeDistVertical   = (new Vector3(0, touch.position.y, 0)   - new Vector3(0, swipeStartPos.y, 0)).magnitude;

		            if ((swipeDistHorizontal > swipeDistVertical) && swipeDistHorizontal > swipeMinDist)
		            {
						this.ShowAnotherPage(touch.position.x - swipeStartPos.x > 0); 
		            }
	                break;
	        }
		}

		// left: from left | right: from right
		private void ShowAnotherPage(bool fromLeft)
		{
			// A second request during a slide is dropped rather than queued.
			if (this.pageMoving)
				return;
			
			this.pageMoving = true;
			this.arrowLeft.enabled = false;
			this.arrowRight.enabled = false;
			// The two pages simply alternate.
			this.wantedPage = this.actualPage == this.page2 ? this.page1 : this.page2;
			// The incoming page starts one page width off to the chosen side, and the outgoing
			// page leaves toward the opposite side.
			var finalX = fromLeft ? -1268.0f : 1268.0f;
			this.wantedPage.SetLocalPositionX(finalX);
			this.wantedPage.Activate();
			
			LeanTween
				.moveLocalX(this.wantedPage, 0.0f, 0.6f)
				.setEase(LeanTweenType.easeInOutQuad);
			
			// Both tweens last 0.6 s, so the completion callback on the outgoing page alone marks
			// the end of the slide.
			LeanTween
				.moveLocalX(this.actualPage, -finalX, 0.6f)
				.setEase(LeanTweenType.easeInOutQuad)
				.setOnComplete(this.ShowAnotherPageEnded);
		}
		
		/// <summary>
		/// Deactivates the page that left, promotes the incoming one and re-enables the arrows.
		/// </summary>
		private void ShowAnotherPageEnded()
		{
			this.pageMoving = false;
			this.actualPage.Deactivate();
			this.actualPage = this.wantedPage;
			this.wantedPage = null;
			
			this.arrowLeft.enabled = true;
			this.arrowRight.enabled = true;
		}
		
		/// <summary>
		/// The left arrow brings the other page in from the left, and the right arrow brings it in
		/// from the right.
		/// </summary>
		private void ShowPageFromLeft() { this.ShowAnotherPage(true); }
		private void ShowPageFromRight() { this.ShowAnotherPage(false); }

		public override void OnEnable()
		{
			base.OnEnable();
			
			ProfileWindowLastSeeen = DateTime.Now;

			this.playerNameShadow.text = gm.DisplayPlayerName;
			bool iAmAGuest = gm.PlayerIsGuest;
			this.changeNameButton.gameObject.SetActive(iAmAGuest);
			
			if (iAmAGuest)
			{
				// Moves the name group to a fixed spot when the guest-only change-name button is
				// visible.
				this.playerNameGroup.transform.localPosition = new Vector3(-35.0f, 20.0f, -0.6f);
			}

			// These subscriptions are paired with the removals in OnDisable; without them a second
			// enable would attach each handler twice.
			this.arrowLeft.OnClick  += this.ShowPageFromLeft;
			this.arrowRight.OnClick += this.ShowPageFromRight;
			this.onlineProfile.OnClick += this.GoToOnlineProfile;
			this.changeNameButton.OnClick += this.ChangeNameClick;
			
			this.Refresh();
		}

		public override void OnDisable()
		{
			base.OnDisable();

			// Remove dynamic created statItems
			for (int i = 1; i < this.statItems.Count; ++i)
			{
				GameObject.Destroy(this.statItems[i].gameObject);
			}
			this.statItems.Clear();
			
			this.arrowLeft.OnClick  -= this.ShowPageFromLeft;
			this.arrowRight.OnClick -= this.ShowPageFromRight;
			this.onlineProfile.OnClick -= this.GoToOnlineProfile;
			this.changeNameButton.OnClick -= this.ChangeNameClick;
			
			// When we regenerate stats, reset stat creation counter.
			// So, that will be firts created again automatically..
			this.statsCreated = 0;
		}

		public override void OnBecameVisible()
		{

		}

		public override void OnShowWindowEnd()
		{
			base.OnShowWindowEnd();
			
			// The league request runs alongside the rest of this method; its result arrives in
			// later frames.
			this.StartCoroutine(this.HitForLeagueInfo());

			this.Init();

			this.playerNameShadow.text = gm.DisplayPlayerName;

			if (!gm.PlayerIsGuest)
			{
				// Only non-guests have a picture; SetPlayerPicture applies it when it arrives.
				MonoSingleton<PlayerImages>.Instance.GetTexture(gm.FcbId, this.SetPlayerPicture, 0);
			}
		}

		private void SetPlayerPicture(Texture2D texture)
		{
			// A missing texture leaves the current picture in place.
			if (!texture)
				return;
			this.playerFoto.GetComponent<Renderer>().material.mainTexture = texture;
		}

		public void ShowWinEffect(Vector3 pos, System.Action OnEnd)
		{
			// Spawns the effect under this window, turned 180° about Y; OnEnd fires after one
			// particle lifetime, so the prefab needs a ParticleSystem.
			var go = Instantiate<GameObject>(CFX_EffectPrefab);
			go.transform.parent = base.gameObject.transform;
			go.transform.position = pos;
			go.transform.rotation = Quaternion.identity;
			go.transform.Rotate(0.0f, 180.0f, 0.0f);

			if (OnEnd != null)
				LeanTween.delayedCall(go.GetComponent<ParticleSystem>().startLifetime, OnEnd);
		}

		/// <summary>
		/// The first row reuses the template and later rows are clones, each placed 30 units below
		/// the last from y 190; for example, the fourth row (statsCreated 3) lands at y 100.
		/// </summary>
		private void CreateStatItem(string title, string value)
		{
			ProfileStatItem item = null;
			if (this.statsCreated == 0)
			{
				item = this.statItem;
			}
			else
			{
				item = Instantiate<ProfileStatItem>(this.statItem);
			}
			
			item.Set(this.statsCreated, title, value);
			
			item.transform.parent = this.statsGroup.transform;
			item.transform.localPosition = new Vector3(0, this.statStartY - this.statsCreated*30.0f, 0);
			
			this.statItems.Add(item);
			this.statsCreated++;

			item = null;
		}

		/// <summary>
		/// Builds 14 rows in this fixed order; the order decides each row's slot and the index
		/// passed to Set.
		/// </summary>
		private void RefreshStats()
		{
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.CreditsEarned"),        Utils.GetNumberWithSign(gm.globalStats.GetStat(GlobalStatsLongReloadConstants.CREDITS_ALL_TIME)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.ActualCredits"),        Utils.GetNumberWithSign((long)gm.ActualCredits));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.Experience"),           Utils.GetNumber(gm.globalStats.GetStat(GlobalStatsLongReloadConstants.EXPERIENCE_ALL_TIME)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.NumberOfSpins"),        Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.SPINS)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.BiggestWin"),           Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.CREDITS_MAX_WIN)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.BonusGames"),           Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.BONUS_GAME_SHOWN)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.MegaWinGames"), Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.SPECIAL_GAME_MEGAWIN)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.BigWins"),              Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.BIG_WIN)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.RiskGameGoodTips"),     Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.RISK_GAME_WINS)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.MysteryWins"),          Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.MYSTERY_WIN)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.SuperWilds"),           Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.SUPER_WILD)));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.QuestsDone"),         Utils.GetNumber(gm.quests.GetNumDoneQuests()));
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.TournamentWinPositions"), Utils.GetNumber((int)gm.globalStats.GetStat(GlobalStatsConstants.TOURNAMENT_WINS)));

			var machine = gm.GetFavoriteMachine ();
			// Shows "???" when there is no favourite machine.
			this.CreateStatItem(MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.FavoriteMachine"),      machine == null ? "???" : machine.name);
		}

		private void Refresh()
		{
			this.RefreshStats();
			
			this.playerLevel.text = Utils.GetNumber((int)gm.ActualLevel);
			
			// A position of 0 means there is none, so the trend arrow shows only when both the
			// position and its change are non-zero.
			bool hasLeaguePosition = gm.onlineInfo.LastLeaguePosition != 0;
			int  positionChange = Mathf.Abs(gm.onlineInfo.LastLeaguePositionDiff);
			bool showPositionTrend = positionChange != 0 && hasLeaguePosition;
			
			this.playerPosition.text = gm.onlineInfo.LeaguePositionString;
			this.playerPosition.Commit();
			// Shrinks the text in 0.1 steps, down to 0.5 at most, until it fits 106 units. For
			// example, a width of 130 fails at 0.9 (117) but fits at 0.8 (104). If 0.5 still does
			// not fit, the text stays at 0.5.
			float playerPositionMaxSize = 106.0f;
			var textSize = this.playerPosition.GetEstimatedMeshBoundsForString(this.playerPosition.text);
			if (textSize.size.x > playerPositionMaxSize)
			{
				// Find how much is bigger and try to scale it to our goal size to let it fit in there..
				float scale = 1.0f;
				for (int i = 1; i <= 5; ++i)
				{
					scale = 1.0f - i*0.1f;
					if (textSize.size.x*scale <= playerPositionMaxSize)
					{
						break;
					}
				}
				this.playerPosition.transform.localScale = new Vector3(scale, scale, 1);
			}
			else
			{
				this.playerPosition.transform.localScale = new Vector3(1.0f, 1.0f, 1);
			}

			this.playerPositionTrend.SetActive(showPositionTrend);
			if (showPositionTrend)
			{
				// A positive diff and a zero-or-negative one pick different arrow sprites.
				if (gm.onlineInfo.LastLeaguePositionDiff > 0)
				{
					this.playerPositionTrend.SetSprite("SipkaCervena");
				}
				else
				{
					this.playerPositionTrend.SetSprite("SipkaZelena");
				}
			}

			var posTrendPos = this.playerPosition.transform.position;
			// Places the arrow 12 units past the rendered right edge of the position text, which
			// takes in the scale just applied.
			posTrendPos.x = this.playerPosition.GetComponent<Renderer>().bounds.max.x + 12.0f;
			this.playerPositionTrend.transform.position = posTrendPos;
			// A position text containing "offline" hides the arrow even after the show above.
			if (this.playerPosition.text.IndexOf("offline") > -1) 
			{
				this.playerPositionTrend.gameObject.Deactivate ();
			}
			
			long leaguePoints = gm.league.LeaguePoints;
			this.leaguePoints.text = Utils.GetNumber(leaguePoints);

			int leaguePosition = 0;
			var actualLeagueKeyValuePair = gm.league.GetActualLeague(out leaguePosition);
			// The focus marker sits 40 units higher for each league index; index 2 gives y 20.
			this.leagueFocus.SetLocalPositionY(-60.0f + leaguePosition*40.0f);
			
			this.playerLeague.text = actualLeagueKeyValuePair.Value.name.ToLower();
			this.playerLeagueIcon.SetSprite(this.leagueSprites[leaguePosition]);
			this.playerLeaguePoints.text = Utils.GetNumber(gm.league.LeaguePoints);
			
			// The target is the point level of the next league; 300 points against a target of
			// 1200 clips the bar to 0.25 of its width.
			var leagueLevel = gm.league.GetLeagueLevel(leaguePosition + 1);
			this.leagueProgressPoints.text = Utils.GetNumber(leaguePoints) + "/" + Utils.GetNumber(leagueLevel);
			
			float progress = ((float)leaguePoints)/((float)leagueLevel);
			this.leagueProgressProgress.ClipRect = new Rect (0.0f, 0.0f, progress, 1.0f);
			this.leagueProgressStart.SetSprite(this.leagueSprites[leaguePosition]);
			
			// With 4 sprites and position 3 there is no next league, so the end icon and the bar
			// are hidden.
			if (leaguePosition + 1 > this.leagueSprites.Count - 1)
			{
				this.leagueProgressEnd.Deactivate();
				this.leagueProgressProgress.gameObject.Deactivate();
			}
			else
			{
				this.leagueProgressEnd.SetSprite(this.leagueSprites[leaguePosition+1]);
				this.leagueProgressEnd.Activate();
				this.leagueProgressProgress.gameObject.Activate();
			}
			
			for (int i = 3; i >= 0; --i)
			{
				KeyValuePair<int, League.LeagueInfo> leagueKeyValuePair = gm.league.leagues[i];
				leagueItems[3 - i].Set
				(
					leagueKeyValuePair.Value.name + " League",
					Utils.GetNumber(leagueKeyValuePair.Key),
					string.Format("+{0}%", (leagueKeyValuePair.Value.diamondPercents)),
				 	i == leaguePosition
				);
			}
		}

		public override void OnHideWindowEnd()
		{
			base.OnHideWindowEnd ();

			gameObject.Deactivate();
		}

		private void CallErrorCallback()
		{
			this.leaguePostionInfoText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.Error");
			this.leaguePostionInfoText.gameObject.Activate();
		}

		/// <summary>
		/// Works in order: an offline check, then a POST whose ver/uid payload, with uid
		/// URL-escaped, is encrypted into the "data" field. It waits for the response, shows the
		/// error text if none arrives, and runs ParseLeague on status 200. Any other status is only
		/// logged and leaves the info text unchanged.
		/// </summary>
		IEnumerator HitForLeagueInfo()
		{
			if (Utils.IsOffline(string.Empty))
			{
				this.CallErrorCallback();
				yield break;
			}
			
			string serverURL = gm.urls.Get("serverProfile");
			string uid = gm.onlineInfo.UserId;
			
			string dataString = "ver=" + GameManagerStatics.hitVersion + "&uid=" + WWW.EscapeURL(uid);
			
			Crypt cr = new Crypt();
			string crData = cr.GetCrypted(dataString);
			cr = null;
			
			var request = new BestHTTP.HTTPRequest(new Uri(serverURL), BestHTTP.HTTPMethods.Post);
			request.AddField("data", crData);
			request.Send();
			
			yield return StartCoroutine(request);
			
			BestHTTP.HTTPResponse response = request.Response;
			if (response == null) 
			{
				DebugUtils.Log("## HIT league Request Failed! No internet connection!");
				
				this.CallErrorCallback();
				yield break;
			}

			if (response.StatusCode == 200) 
			{
				leaguePostionInfoText.gameObject.Deactivate();
				
				yield return StartCoroutine(ParseLeague(response.DataAsText));
			}
			else 
			{
				DebugUtils.Log("## HIT league Request Finished! status: " + response.StatusCode);
			}
			
			yield return new WaitForEndOfFrame();
		}

	    private void UpdateLeaguePositionItems(float pc)
	    {
		    // Each added row decides its own visibility through CheckActivation.
		    for (int i = 0; i < this.addedItems.Count; i++)
		    {
			    var addedItem = this.addedItems[i];
		        addedItem.CheckActivation();
		    }
	    }


		private void ShowLeagueError()
		{
			this.leaguePostionInfoText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Profile.Error");
			this.leaguePostionInfoText.gameObject.Activate();
		}

		private void GoToOnlineProfile()
		{
			// Opens the online profile page in the browser, with the session ID appended as a
			// query parameter.
			var link = "http://profiles.example/online-league/?rs_id=" + gm.onlineInfo.SID;
			Application.OpenURL(link);
		}

		/// <summary>
		/// True once at least 120 minutes have passed since OnEnable last stored the time; a window
		/// seen 90 minutes ago gives false.
		/// </summary>
		public static bool WannaShowProfile() 
		{
			DateTime lastSeen = ProfileWindowLastSeeen;
			
			TimeSpan span = DateTime.Now.Subtract(lastSeen);
			double show = 120.0d;

			return span.TotalMinutes >= show;
		}

		private void ChangeNameClick()
		{
			this.HideWindow();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			// Clears the added league rows, then drops the list and the page references.
			Exts.ClearItems<ProfileLeaguePositionItem>(this.addedItems);
			
			// Forget them....
			this.addedItems = null;
			
			this.actualPage = null;
			this.wantedPage = null;
		}
	}
}
