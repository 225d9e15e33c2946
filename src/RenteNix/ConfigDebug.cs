/*
 * Debug switches read from configDebug.xml through AutoSerializedAsset, one element per public
 * field.
 */
namespace RenteNix
{
	public class ConfigDebug : AutoSerializedAsset<ConfigDebug>
	{
		public bool debugMode;
		public bool allAutomatUnlocked;

		protected override string ConfigName
		{
			get { return "configDebug"; }
		}
	}
}
