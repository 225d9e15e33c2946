/*
 * Shows a sign-in prompt that offers a coin reward for logging in through Google Play Games, then
 * hides itself. OnShowWindowStart picks the description by WinType, moves the queen, bubble and
 * close button to their off-screen positions and computes the reward. OnShowWindowEnd tweens them
 * in and re-enables the buttons only when the close button's tween completes. A Google button
 * click starts authentication, and on success the callback stores the player's name, a prefixed id
 * and the avatar, pays through AddCredits and hides after the particle effect. OnStartWindowHide
 * reports the outcome held in analyticsAction and refreshes the home controller.
 */
using System;
using UnityEngine;
using SolvoTix;

namespace RenteNix
{
	public class EnterNameWindow : Window
	{		
		/// <summary>
		/// Chooses which translation key OnShowWindowStart writes into descriptionText.
		/// </summary>
		public enum WindowType{question, tournament}
		
		[Space(10)]
		public HomeController hc;		
		[Space(10)]
		public GameObject queen;		
		public GameObject bubble;		
		public tk2dUIItem closeButton;		
		[Space(10)]
		public GameObject CFX_EffectPrefab;				
		[Space(10)]
		public tk2dUIItem googleButton;
		public GameObject orText;
		[Space(10)]
		public tk2dTextMesh coinsText;
		public tk2dTextMesh descriptionText;
		public tk2dTextMesh infoText;
				
		private enum AnalyticsAction
		{
			Closed,
			Facebook,
			Facebook_Failed,
			Google,
			Google_Failed
		}		
		/// <summary>
		/// Sent as the analytics event action when the window starts hiding; it stays Closed, the
		/// enum's default first value, unless a login callback set it.
		/// </summary>
		private AnalyticsAction analyticsAction;
		private string playerName;		
		/// <summary>
		/// The initial 200 is overwritten in OnShowWindowStart before any payout can happen.
		/// </summary>
		private int loginCoins = 200;	
		/// <summary>
		/// Set on the first payout; nothing in this class resets it, so one instance pays at most
		/// once.
		/// </summary>
		private bool coinsAdded = false;		
		private float animationTime = 0.6f;
		/// <summary>
		/// Local Y positions: the queen starts at queenDown and tweens to queenNormal; the bubble's
		/// X goes from bubbleRight to bubbleNormal and the close button's Y from closeUp to
		/// closeNormal.
		/// </summary>
		private float queenDown = -1200f, queenNormal = -400f;
		private float bubbleDown = -800f, bubbleRight = 1555f, bubbleNormal = 155f;
		private float closeUp = 420f, closeNormal = 350f;
		
		/// <summary>
		/// True from the Authenticate call until its callback runs; GoogleLogin and SignOut both
		/// return early while it is set.
		/// </summary>
		private bool mAuthenticating = false;
		
		public WindowType WinType
		{
			get;
			set;
		}
		
		public bool Authenticating 
		{
			get { return mAuthenticating; }
		}

		public bool Authenticated 
		{
			get { return UnityEngine.Social.Active.localUser.authenticated; }
		}
		
		public override void Awake()
		{
			base.Awake();

			Libs.Assert.IsAssigned(hc);
			Libs.Assert.IsAssigned(queen);
			Libs.Assert.IsAssigned(bubble);
			Libs.Assert.IsAssigned(closeButton);
			Libs.Assert.IsAssigned(CFX_EffectPrefab);			
			Libs.Assert.IsAssigned(orText);
			Libs.Assert.IsAssigned(googleButton);			
			Libs.Assert.IsAssigned(coinsText);
			Libs.Assert.IsAssigned(descriptionText);	
			Libs.Assert.IsAssigned(infoText);	
			
			infoText.Deactivate();
			
		}	
		
		/// <summary>
		/// Activating here makes Social.Active the Play Games platform, which the cast in SignOut
		/// and the profile cast in the login callback depend on.
		/// </summary>
		private void Start()
		{
			// Activate the Google Play Games platform
			GooglePlayGames.PlayGamesPlatform.Activate();			
			// recommended for debugging:
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		}		
		
		override public void  OnEnable()
		{
			base.OnEnable();
			
			// Handlers are added on enable and removed in OnDisable so re-enabling the window does
			// not stack duplicate subscriptions.
			googleButton.OnClick += GoogleLogin;
			closeButton.OnClick += WannaHideWindow;
		
		}	
		
		override public void OnDisable()
		{			
			base.OnDisable();
			
			googleButton.OnClick -= GoogleLogin;
			closeButton.OnClick -= WannaHideWindow;
		}
		
		private void GoogleLogin() 
		{
    		// Disable your integration's login button until
    		// the login operation completes, if applicable to your UI.
			googleButton.enabled = false;
			
			infoText.text = CTranslation.Instance.GetText("Base.Loading");
			infoText.Activate();
			
			Debug.Log("#### GoogleLogin() Authenticated:  " + Authenticated + ", mAuthenticating: " + mAuthenticating);
			
			// Returns early without starting a second Authenticate call.
			if(Authenticated || mAuthenticating) 
			{
				Debug.LogWarning("#### Ignoring repeated call to Authenticate(). localUser:  name: " + UnityEngine.Social.Active.localUser.userName + ", id: " + UnityEngine.Social.Active.localUser.id);
				
				return;
			}
			
			mAuthenticating = true;
			
			UnityEngine.Social.localUser.Authenticate((bool success) => {
					// Cleared before branching so that a failed attempt lets the next click try
					// again.
					mAuthenticating = false;
					
        			if (success) {
            			// Login successful, track this user
						Debug.Log("#### Login successful, localUser: ! " + UnityEngine.Social.Active.localUser.userName + ", id: " + UnityEngine.Social.Active.localUser.id);            
						
						gm.PlayerName = UnityEngine.Social.Active.localUser.userName;
						
						// The platform id is stored with a "g_" prefix in FcbId.
						gm.FcbId = "g_" + UnityEngine.Social.Active.localUser.id;
						
						gm.PlayerIsGuest = false;
						
						// Profile data is saved before the reward and the hide are triggered.
						Storage.Save();
						
						analyticsAction = AnalyticsAction.Google;
						AddCredits();	
						
						infoText.Deactivate();
						
						// The avatar is only taken when the profile reports a non-empty URL,
						// followed by a second save.
						if(!String.IsNullOrEmpty((UnityEngine.Social.Active.localUser as GooglePlayGames.PlayGamesUserProfile).AvatarURL)) {
							gm.AvatarURL = (UnityEngine.Social.Active.localUser as GooglePlayGames.PlayGamesUserProfile).AvatarURL;
							Storage.Save();
						}
        			} else {
						// Re-enabled only on failure so the player can retry; on success the
						// window goes on to hide.
						googleButton.enabled = true;
						
						Debug.LogWarning("### Failed to sign in with Google Play Games.");
						
            			// Login failed.
            			// Analytics action
	      				analyticsAction = AnalyticsAction.Google_Failed;
            			infoText.text = "login failed";
            			infoText.Activate();
        			}
				});
		}		
		
		
		
		public void SignOut() 
		{
			Debug.Log("#### SignOut() Authenticated:  " + Authenticated + ", mAuthenticating: " + mAuthenticating);
			
			// Signing out needs a finished login and no attempt in progress.
			if(!Authenticated || mAuthenticating) 
			{
				Debug.LogWarning("#### user is not authenticated!");
				return;
			}
			
			((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
		}
		
	
		
		/// <summary>
		/// Credits loginCoins through the home controller, then plays the win effect at the coin
		/// label; the window hides when the effect's particle lifetime has elapsed.
		/// </summary>
		private void AddCredits()
		{
			// Guards against a second payout if the success callback runs again while this
			// instance lives; the window still hides.
			if(coinsAdded)
			{
				WannaHideWindow();
				return;
			}
			
			coinsAdded = true;
			
			hc.AddCredits(loginCoins, false, true);
							
			ShowWinEffect(coinsText.transform.position, WannaHideWindow);

		}		
		
		private void EnableButtons(bool en)
		{
			googleButton.enabled = en; 
			closeButton.enabled = en; 
		}
		
		override public void OnShowWindowStart()
		{
			base.OnShowWindowStart();
			
			// Any other WinType value leaves the previous description text in place.
			switch(WinType) {
				case WindowType.question:
					descriptionText.text = CTranslation.Instance.GetText("EnterNameWindow.YouCanLog");
					break;
				case WindowType.tournament:
					descriptionText.text = CTranslation.Instance.GetText("EnterNameWindow.YouNeedLog");
					break;
			}
						
			// Buttons stay off until the intro tween ends, so no click can arrive mid-animation.
			EnableButtons(false);
			
			queen.SetLocalPositionY(queenDown);
			bubble.SetLocalPositionX(bubbleRight);
			closeButton.gameObject.SetLocalPositionY(closeUp);
			closeButton.gameObject.Deactivate();
			
			// The reward scales with the level's old max bet, cast to int; e.g. a loginReward of
			// 10 and a max bet of 50 give 500 coins.
			loginCoins = ConfigGame.loginReward * (int)gm.GetOldMaxBetForLevel(null);
			coinsText.text = CTranslation.Instance.GetText("EnterNameWindow.Coins", Utils.GetNumber(loginCoins));
		}
		
		override public void OnShowWindowEnd()
		{
			base.OnShowWindowEnd();
			// All three tweens share animationTime, so the close button's completion callback
			// fires as the whole intro ends.
			closeButton.gameObject.Activate();
			LeanTween.moveLocalY(queen, queenNormal, animationTime);
			LeanTween.moveLocalX(bubble, bubbleNormal, animationTime);
			LeanTween.moveLocalY(closeButton.gameObject, closeNormal, animationTime).setOnComplete(EnableAll);
		}
		
		void EnableAll()
		{
			EnableButtons(true);
		}
		
		override public void OnStartWindowHide()
		{
			base.OnStartWindowHide();
			
			// Logs a "Login" event whose action is the analyticsAction name and whose label is the
			// current level.
			EventHitBuilder eventHitBuilder = new EventHitBuilder()
	         .SetEventCategory("Login")
	         .SetEventAction(analyticsAction.ToString())
	         .SetEventLabel(gm.ActualLevel.ToString());         
	 
	 		GoogleAnalyticsV3.instance.LogEvent(eventHitBuilder);
			
			EnableButtons(false);
			
			// Refreshes the home controller so a changed name or credit total shows after the
			// window closes.
			hc.SetPlayerInfo();
					
	        hc.CheckHit(false);
		}
		
		private void DoHideWindow()
		{
			closeButton.gameObject.Deactivate();
			
			HideWindow();	
		}
		
		/// <summary>
		/// Spawns the effect as a child of this window, turned 180 degrees about Y, and calls OnEnd
		/// after the particle system's start lifetime.
		/// </summary>
		private void ShowWinEffect (Vector3 pos, Action OnEnd)
		{
			GameObject go = GameObject.Instantiate(CFX_EffectPrefab);
			go.transform.parent = this.gameObject.transform;
			go.transform.position = pos;
			go.transform.rotation = Quaternion.identity;
			go.transform.Rotate(0f, 180f, 0f);
			
			if(OnEnd != null)
				LeanTween.delayedCall(go.GetComponent<ParticleSystem>().startLifetime, OnEnd);	
		}
		
		public override void OnDestroy()
		{
			base.OnDestroy();		
			
			// Drops the home controller reference when the window is destroyed.
			hc = null;
		}
	}
}
