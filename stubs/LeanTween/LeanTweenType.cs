// Stand-in for LeanTween: LeanTweenType (the eases).
public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
	easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack, easeOutElastic, easeOutBounce, punch, easeShake
}
