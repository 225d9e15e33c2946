using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	public class NewVersionVindow : Window
	{
		[Space(10)]
		public tk2dUIItem updateButton;

		public override void Awake()
		{
			base.Awake();
			
			Libs.Assert.IsAssigned(updateButton);
		}
        

		public override void OnEnable()
		{
			updateButton.OnClick += UpdateApp;
		}

		public override void OnDisable()
		{
			updateButton.OnClick -= UpdateApp;
		}


		private void UpdateApp()
		{
			var url = gm.urls.Get("itunes");

			#if (UNITY_ANDROID && !UNITY_EDITOR) || DEVELOPMENT_BUILD || UNITY_EDITOR
				url = gm.urls.Get("google_play");
			#endif

			Application.OpenURL (url);
		}
	}
}
