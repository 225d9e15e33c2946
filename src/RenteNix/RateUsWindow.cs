/*
 * A rate-us popup whose behaviour depends on rateType: the challenge variant offers rate,
 * don't-ask and remind buttons, while the fun variant adds a rewarded video that pays coins.
 * OnEnable subscribes the button and ad handlers, and OnDisable removes the same set, so the two
 * must stay paired. When the show animation ends, stars pulse in turn and the rate button
 * highlights. Coin rewards go through AddCoinsAndHide, which credits the machine and hides the
 * window once the win effect has played.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using Libs;
using SolvoTix;

namespace RenteNix {
public class RateUsWindow : Window {

	/// <summary>
	/// Horizontal offset for placing the video and share buttons left or right of center, and the
	/// coins group when only one button is visible.
	/// </summary>
	const float BUTTON_DISTANCE_FROM_CENTER = 240f;

	#region Inspector
	[Space(10)]
	public tk2dSprite[] rateStars;
	[Space(10)]
	public tk2dUIItem rateButton;
	public Highlight rateButtonHighlight;
	[Space(10)]
	public tk2dUIItem dontAskButton;
	public tk2dUIItem remindButton;
	[Space(10)]
	public GameObject CFX_EffectPrefab;
	public GameObject shareGroup;
	public tk2dUIItem shareButton;
	public GameObject coinsGroup;
	public tk2dTextMesh shareCoins;
	public tk2dUIItem videoAddButton;

	[Space(10)]
	public RateUsType rateType;
	#endregion  // Inspector

	/// <summary>
	/// Only the references that the chosen variant uses are asserted, so a challenge window needs
	/// no share or video objects assigned.
	/// </summary>
	void Start() {
		Assert.IsAssigned(rateButton);
		Assert.IsAssigned(rateButtonHighlight);
		if (rateType == RateUsType.challenge) {
			Assert.IsAssigned(dontAskButton);
			Assert.IsAssigned(remindButton);
		}
		if (rateType == RateUsType.fun) {
			Assert.IsAssigned(CFX_EffectPrefab);
			Assert.IsAssigned(shareGroup);
			Assert.IsAssigned(shareButton);
			Assert.IsAssigned(shareCoins);
			Assert.IsAssigned(coinsGroup);
			Assert.IsAssigned(videoAddButton);
		}
	}

	/// <summary>
	/// Checking isActiveAndEnabled skips the highlight when the rate button has been deactivated.
	/// </summary>
	private void StartRateButtonHighLight() {
		if (rateButton.isActiveAndEnabled)
			rateButtonHighlight.StartEffect(HighlightMode.pulse);
	}

	private void StopRateButtonHighLight() {
		if (rateButton.isActiveAndEnabled)
			rateButtonHighlight.StopEffect();
	}

	public override  void Awake() {
		base.Awake();
		Assert.IsAssigned(rateStars);
	}

	/// <summary>
	/// Endless loop that pulses one star about every 0.3 s; after the last star it pauses 2 s and
	/// starts over. With five stars, one cycle lasts roughly 3.5 s. It is started by name so
	/// OnDisable can stop it by name.
	/// </summary>
	IEnumerator StarHighlight() {
		int i = 0;
		while (true) {
			HighlightStar(i);
			yield return new WaitForSeconds(.3f); 
			yield return new WaitForEndOfFrame();
			i++;
			if (i >= rateStars.Length) {
				yield return new WaitForSeconds(2);
				i = 0;
			}
		}
	}

	void HighlightStar(int index) {
		if ((index < 0) || (index >= rateStars.Length)) 
			return;

		// The second tween is delayed by 0.3 s, so each star scales up to 1.3 and then back to 1,
		// a pulse of 0.6 s that overlaps the next star.
		LeanTween.scale(rateStars[index].gameObject, 1.3f * Vector3.one, .3f)
			.setEase(LeanTweenType.easeInOutQuad);

		LeanTween.scale(rateStars[index].gameObject, 1f * Vector3.one, .3f)
			.setDelay(.3f)
			.setEase(LeanTweenType.easeInOutQuad);
	}

	public override void OnShowWindowEnd() {
		base.OnShowWindowEnd();
		StartCoroutine("StarHighlight");
		StartRateButtonHighLight();
	}

	public override void OnEnable() {
		base.OnEnable();
		rateButton.OnClick += RateUs;
		rateButton.OnClick += StopRateButtonHighLight;
		if (rateType == RateUsType.challenge) {
			dontAskButton.OnClick += DontAskAgain;
			remindButton.OnClick += RemindMeLater;
		}
		if (rateType == RateUsType.fun) {
			// Persistent count of how many times the fun variant has been enabled.
			RateFunShown += 1;
			bool goFCB = false;
			rateButton.gameObject.SetActive(!goFCB);
			shareGroup.SetActive(goFCB);
			AdManager.Instance.OnRewardVideoSucces += OnRewardVideoSuccess;
			AdManager.Instance.OnRewardVideoFailed += OnRewardVideoFailed;
			videoAddButton.OnClick += ShowVideoAd;
			if (goFCB) {
				actWin = gm.lastBigWin > 0 ? gm.lastBigWin : gm.lastSpecialGameWin;
				// The reward is 20% of the last big win, or of the special game win when there was
				// no big win, rounded by Utils.RoundToNumber with 5. Anything under 100 is raised
				// to 100; for example, a win of 300 gives 60, which becomes 100.
				fcbShareReward = Utils.RoundToNumber(Mathf.RoundToInt(actWin * .2f), 5);
				if (fcbShareReward < 100)
					fcbShareReward = 100;
				shareCoins.text = string.Format("+{0}", Utils.GetNumber(fcbShareReward));
				bool videoEnabled = AdManager.Instance.IsRewardedVideoAvailable();
				videoAddButton.gameObject.SetActive(videoEnabled);
				videoAddButton.enabled = videoEnabled;
				bool fcbEnabled = gm.CanShowFCBShare();
				shareButton.gameObject.SetActive(fcbEnabled);
				shareButton.enabled = fcbEnabled;
				// With both buttons, they sit symmetrically and the coins sit in the middle; with
				// one, it goes left and the coins go right.
				if (videoEnabled && fcbEnabled) {
					videoAddButton.gameObject.SetLocalPositionX(-BUTTON_DISTANCE_FROM_CENTER);
					shareButton.gameObject.SetLocalPositionX(BUTTON_DISTANCE_FROM_CENTER);
					coinsGroup.transform.localPosition = new Vector3(0, 0, -0.2f);
				} else {
					if (videoEnabled)
						videoAddButton.gameObject.SetLocalPositionX(-BUTTON_DISTANCE_FROM_CENTER);
					else
						shareButton.gameObject.SetLocalPositionX(-BUTTON_DISTANCE_FROM_CENTER);
					coinsGroup.transform.localPosition = new Vector3(BUTTON_DISTANCE_FROM_CENTER, 0, -0.2f);					
				}
			}
		}
	}

	public override void OnDisable() {
		base.OnDisable();
		StopCoroutine("StarHighlight");
		rateButton.OnClick -= RateUs;
		rateButton.OnClick -= StopRateButtonHighLight;
		if (rateType == RateUsType.challenge) {
			dontAskButton.OnClick -= DontAskAgain;
			remindButton.OnClick -= RemindMeLater;
		}
		if (rateType == RateUsType.fun) {
			AdManager.Instance.OnRewardVideoSucces -= OnRewardVideoSuccess;
			AdManager.Instance.OnRewardVideoFailed -= OnRewardVideoFailed;
			videoAddButton.OnClick -= ShowVideoAd;
		}
	}

	private void AddCoinsAndHide() {
		machine.AddCredits(fcbShareReward, false);
		ShowWinEffect(shareCoins.transform.position, HideWindow);
	}

	public void DialogCompletedWithUrlEvent(string postId) {
		if (!string.IsNullOrEmpty(postId)) {
			AddCoinsAndHide();
			Utils.GoogleAnalyticsFCBShareHit(null);
		}
	}

	/// <summary>
	/// AdManager raises these events for every rewarded-video source, so only rateUs videos pay out
	/// here.
	/// </summary>
	void OnRewardVideoSuccess(AdManager.AdProvider provider, AdManager.RewardedVideoSource source) {
		if (source != AdManager.RewardedVideoSource.rateUs)
			return;
		AddCoinsAndHide();
	}

	void OnRewardVideoFailed(AdManager.AdProvider provider, AdManager.RewardedVideoSource source) {
		if (source != AdManager.RewardedVideoSource.rateUs)
			return;
	}

	public void DialogFailedEvent(Prime31.P31Error error) {
		shareButton.enabled = true;
	}

	void ShowVideoAd() {
		// The button stays disabled while the ad runs, preventing repeated requests.
		videoAddButton.enabled = false;
		AdManager.Instance.ShowRewardedVideo(AdManager.RewardedVideoSource.rateUs);
	}

	#region Obscured Fields
	#pragma warning disable 0169	// 'field' is never used

	int RateFunShown {
		get { return Storage.GetInt("rateFunShown", 0); }
		set { Storage.SetInt("rateFunShown", value); }
	}
	private ObscuredInt fcbShareReward = 0;
	private ObscuredInt actWin = 0;
	#endregion  // Obscured Fields

	public void SetType(RateUsType rt){
		rateType = rt;
	}

	void RateUs() {
		gm.OpenRateUs();
		HideWindow();
	}

	void DontAskAgain() {
		gm.GameRated = true;
		HideWindow();
	}

	void RemindMeLater() {
		HideWindow();
	}

	/// <summary>
	/// After startLifetime seconds of the particle system, OnEnd runs, so the window hides only
	/// once the burst has played.
	/// </summary>
	void ShowWinEffect(Vector3 pos, System.Action OnEnd) {
		GameObject effect = Instantiate(CFX_EffectPrefab);
		effect.transform.parent = gameObject.transform;
		effect.transform.position = pos;
		effect.transform.rotation = Quaternion.identity;
		effect.transform.Rotate(0f, 180.0f, 0.0f);
		if (OnEnd != null)
			LeanTween.delayedCall(effect.GetComponent<ParticleSystem>().startLifetime, OnEnd);
	}

	public override void OnHideWindowEnd() {
		base.OnHideWindowEnd();
		// Menu buttons are re-enabled only when a machine exists.
		if (machine)
			machine.EnableMenuButtons(true);
	}

} // class RateUsWindow
} // namespace RenteNix
