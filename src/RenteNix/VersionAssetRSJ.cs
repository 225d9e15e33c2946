using System;

namespace RenteNix
{
	public class VersionAssetRSJ : AutoSerializedAsset<VersionAssetRSJ>
	{
		public string BundleVersion;
		public string LastBuildId;

		protected override string ConfigName
		{
			get { return "version"; }
		}

		// True when the server wants a newer version than this build ("1.2.10" > "1.2.9").
		public bool IsThereANewVersion(string wantedVersion)
		{
			Version wanted, own;
			return Version.TryParse(wantedVersion, out wanted) && Version.TryParse(BundleVersion, out own) && wanted > own;
		}
	}
}
