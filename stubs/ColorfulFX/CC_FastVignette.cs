// Stand-in for Colorful FX: CC_FastVignette (keeps its darkness and sharpness; no rendering).
using UnityEngine;

public class CC_FastVignette : MonoBehaviour
{
	public float sharpness = 10f;
	public float darkness = 30f;
}
