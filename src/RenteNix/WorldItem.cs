using UnityEngine;

namespace RenteNix
{
	// One slot of the go-to-world window: a tap travels to that world (after closing the window); a world that
	// comes as a bundle is downloaded first with the download button.
	public class WorldItem : MonoBehaviourGM
	{
		public tk2dSprite worldIcon;
		public tk2dUIItem anotherWorldButton;
		public tk2dUIItem downloadButton;
		public bool gotoSpecific;
		public int gotoWorldIndex;
		public World world;

		public GoToWorldWindow GotoWorldWindow { get; set; }

		void Awake()
		{
			anotherWorldButton.OnClick += Go;
			downloadButton.OnClick += Download;
		}

		// Greys out a world that is not open yet and blocks the tap to the current one.
		public void CheckWorld()
		{
			bool open = WorldAnother.IsWorldOpen(gotoWorldIndex);
			bool current = world && world.worldIndex == gotoWorldIndex;
			worldIcon.color = open ? Color.white : Color.gray;
			anotherWorldButton.enabled = open && !current && IsDownloaded();
		}

		public bool IsDownloaded()
		{
			var wi = WorldInfo;
			return wi != null && (!wi.bundle || gm.bundle.IsWorldDownloaded(wi));
		}

		private WorldInfo WorldInfo
		{
			get { return gotoWorldIndex >= 0 && gotoWorldIndex < gm.worlds.Count ? gm.worlds[gotoWorldIndex] : null; }
		}

		private void Go()
		{
			var home = GotoWorldWindow.homeController;
			GotoWorldWindow.ShowWindow(false, () =>
			{
				if (gotoSpecific)
					home.GoToSpecificWorld(gotoWorldIndex);
				else
					home.GoToPrevWorld();
			});
		}

		private void Download()
		{
			var wi = WorldInfo;
			if (wi == null)
				return;
			string bundle = BundleManager.WorldBundleName(wi);
			downloadButton.enabled = false;
			var downloader = GetComponent<BundleDownloader>();
			if (!downloader)
				downloader = gameObject.AddComponent<BundleDownloader>();
			downloader.DownloadBundle(gm.bundle.GetUrlForDownload(bundle), gm.bundle.GetLocalFileName(bundle), null, null, ok =>
			{
				downloadButton.enabled = true;
				if (ok)
					gm.bundle.SetDownloaded(bundle);
				downloadButton.gameObject.SetActive(!IsDownloaded());
				CheckWorld();
			});
		}
	}
}
