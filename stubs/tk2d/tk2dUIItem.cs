// Stand-in for 2D Toolkit: tk2dUIItem (a tappable UI item: raises OnClick and sends its bound message).
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;

	public bool isPressed { get; private set; }

	// A tap as the UI manager would deliver it; false when the item cannot be hit.
	public bool SimulateClick()
	{
		if (!gameObject.activeInHierarchy || !enabled)
		{
			return false;
		}
		foreach (Collider c in GetComponents<Collider>())
		{
			if (!c.enabled)
			{
				return false;
			}
		}
		int bit = 1 << gameObject.layer;
		foreach (tk2dUICamera cam in FindObjectsOfType<tk2dUICamera>())
		{
			if (cam.isActiveAndEnabled && (cam.FilteredMask & bit) == 0)
			{
				return false;
			}
		}
		try
		{
			isPressed = true;
			if (OnDown != null) OnDown();
			isPressed = false;
			if (OnUp != null) OnUp();
			if (OnClick != null) OnClick();
			if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			{
				sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		catch (Exception e)
		{
			isPressed = false;
			Debug.LogException(e);
		}
		return true;
	}
}
