using SolvoTix;

namespace SolvoTixExample
{
	// The example's sound config: a click, a hover and two menu music tracks (clips from Resources/Sounds).
	public class ExampleSounds : CConfigSoundBase
	{
		public override void Init()
		{
			AddSound(new CSoundObject(0.8f, "Menu/ButtonClick"));
			AddSound(new CSoundObject(0.5f, "Menu/ButtonOver"));
			AddSound(new CMusicObject("calm", 0.6f, "Music/calm", "menu"));
			AddSound(new CMusicObject("party", 0.6f, "Music/party", "menu"));
		}
	}
}
