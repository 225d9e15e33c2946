using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	public class HomeTests
	{
		// The home screen starts from the host with the stored credits and level and the current world's machines.
		[Fact]
		public void HomeScreenShowsStoredCreditsLevelAndWorldMachines()
		{
			using (var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("credits", "123456");
				PlayerPrefs.SetInt("level", 7);
			}))
			{
				run.Wait(3);
				Assert.Equal("$123,456", run.Text("homeController/creditsText"));
				Assert.Equal("7", run.Text("homeController/levelText"));
				var machines = XDocument.Load(Path.Combine(System.AppContext.BaseDirectory, "Resources/Configs/machines.xml")).Root.Elements("machine")
					.Select(m => new { number = (int)m.Attribute("number"), world = (int)m.Attribute("world"), unlock = (int)m.Attribute("unlock"), soon = (int)m.Attribute("comingSoon") })
					.ToList();
				// The current world: that of the last machine the level unlocks.
				int world = machines.Where(m => m.unlock <= 7 && m.soon == 0).OrderBy(m => m.number).Last().world;
				var expected = machines.Where(m => m.world == world).Select(m => "mach" + m.number.ToString(CultureInfo.InvariantCulture)).OrderBy(n => n);
				var icons = run.Find("machines").transform.Cast<Transform>().Select(t => t.name).Where(n => Regex.IsMatch(n, @"^mach\d+$")).OrderBy(n => n);
				Assert.Equal(expected, icons);
			}
		}
	}
}
