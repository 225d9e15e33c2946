/*
 * Maps bundle names to files under persistentDataPath and to download URLs under the "bundles"
 * entry of Urls, and records finished downloads with a "bundle_<name>" flag in Storage. A bundle
 * counts as downloaded only when the flag is set and the file exists, so a deleted file makes it
 * count as missing again. Machine and world helpers derive the names "machine" plus assetNum and
 * "world" plus index.
 */
using System.IO;
using UnityEngine;

namespace RenteNix
{
	// Machine and world bundles: downloaded from the "bundles" URL into persistentDataPath, with a
	// downloaded flag per bundle in Storage.
	public class BundleManager
	{
		private Urls urls;

		public BundleManager(Urls u)
		{
			urls = u;
		}

		public string GetLocalFileName(string bundleName)
		{
			return Path.Combine(Application.persistentDataPath, bundleName + ".unity3d");
		}

		public string GetUrlForDownload(string bundleName)
		{
			// Plain concatenation: the "bundles" value must end with its own separator; machine 3
			// becomes that value followed by "machine3.unity3d".
			return urls.Get("bundles") + bundleName + ".unity3d";
		}

		public bool IsDownloaded(string bundleName)
		{
			// Both checks are needed: the flag alone survives a cleared data folder.
			return Storage.GetBool("bundle_" + bundleName, false) && File.Exists(GetLocalFileName(bundleName));
		}

		public void SetDownloaded(string bundleName)
		{
			// Saved at once so the flag outlives a quit right after the download.
			Storage.SetBool("bundle_" + bundleName, true);
			Storage.Save();
		}

		public string GetMachineLocalFileName(MachineInfo mi)
		{
			return GetLocalFileName(MachineBundleName(mi));
		}

		public string GetMachineUrlForDownload(MachineInfo mi)
		{
			return GetUrlForDownload(MachineBundleName(mi));
		}

		public bool IsMachineDownloaded(MachineInfo mi)
		{
			return IsDownloaded(MachineBundleName(mi));
		}

		public void SetMachineToDownloaded(MachineInfo mi)
		{
			SetDownloaded(MachineBundleName(mi));
		}

		// The world bundle as a URL that WWW reads.
		public string GetWorldLocalUrl(WorldInfo wi)
		{
			return "file://" + GetLocalFileName(WorldBundleName(wi));
		}

		public bool IsWorldDownloaded(WorldInfo wi)
		{
			return IsDownloaded(WorldBundleName(wi));
		}

		public static string MachineBundleName(MachineInfo mi)
		{
			return "machine" + mi.assetNum;
		}

		public static string WorldBundleName(WorldInfo wi)
		{
			return "world" + wi.index;
		}
	}
}
