/*
 * Shows a modal message with a title, a shadow copy of the title, and OK or OK/Cancel buttons,
 * each running an optional callback. InitDialog has to be called before the window is enabled,
 * because OnEnable lays out the buttons from the stored mode. The mode and callbacks stay in place
 * until the next InitDialog.
 */
using RenteNix;
using UnityEngine;
using Libs;

namespace RenteNix
{
	/// <summary>
	/// Dialog vindow.
	/// </summary>
	public class DialogVindow : Window
	{
		public enum DialogVindowMode
		{
			ok,
			okCancel
		}

		[Space(10)]
		public tk2dTextMesh title;
		public tk2dTextMesh message;
		public tk2dTextMesh shadow;

		[Space(10)]
		public tk2dUIItem okButton;
		public tk2dUIItem cancelButton;

		System.Action okAction;
		System.Action cancelAction;

		bool wannaHide = true;
		DialogVindowMode mode = DialogVindowMode.okCancel;

		public override void Awake()
		{
			base.Awake();

			Assert.IsAssigned(title);
			Assert.IsAssigned(shadow);
			Assert.IsAssigned(message);
			Assert.IsAssigned(okButton);
			Assert.IsAssigned(cancelButton);
		}

		public void InitDialog(string tit, string mess, DialogVindowMode showMode, System.Action onOKAction, System.Action onCancelAction, bool hideOnOKButton = true)
		{
			title.text = tit;
			shadow.text = tit;
			message.text = mess;
			// When false, OK only runs its callback and the window stays open.
			wannaHide = hideOnOKButton;
			mode = showMode;

			okAction = onOKAction;
			cancelAction = onCancelAction;
		}

		public override void OnEnable()
		{
			base.OnEnable();
			okButton.enabled = true;
			cancelButton.enabled = true;
			switch (mode)
			{
				case DialogVindowMode.ok:
					// OK-only mode centres the OK button. OK/Cancel mode puts the two buttons 200
					// units to each side of centre.
					okButton.gameObject.SetLocalPositionX(0);
					cancelButton.gameObject.Deactivate();
					break;
				case DialogVindowMode.okCancel:
					okButton.gameObject.SetLocalPositionX(-200);
					cancelButton.gameObject.SetLocalPositionX(200);
					cancelButton.gameObject.Activate();
					break;
			}
			okButton.OnClick += ClickOK;
			cancelButton.OnClick += ClickCancel;
		}

		public override void OnDisable()
		{
			base.OnDisable();
			okButton.OnClick -= ClickOK;
			cancelButton.OnClick -= ClickCancel;
		}

		private void ClickOK()
		{
			// Disabling the button and clearing the callback after it runs means a second click
			// cannot run it again before the window is shown anew.
			okButton.enabled = false;
			if (okAction != null)
			{
				okAction();
				okAction = null;
			}
			if (wannaHide)
			{
				HideWindow();
			}
		}

		private void ClickCancel()
		{
			cancelButton.enabled = false;
			if (cancelAction != null)
			{
				cancelAction();
				cancelAction = null;
			}
			// Cancel always closes the window, whatever hideOnOKButton was set to.
			HideWindow();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			okAction = null;
			cancelAction = null;
		}
	}
}
