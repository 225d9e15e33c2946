// Stand-in for 2D Toolkit: tk2dSpriteCollectionData (a named sprite collection; no art).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string spriteCollectionName;
}
