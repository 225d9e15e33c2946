/*
 * Fills the CConfigSoundBase registry with example entries: three CSoundObject effects and four
 * CMusicObject tracks, each passed to AddSound in turn. The music entries pair up two by two on
 * their last argument.
 */
using UnityEngine;
namespace SolvoTix
{
	public class CConfigSoundExample : CConfigSoundBase
	{
		public CConfigSoundExample() : base()
		{
		}
		/// <summary>
		/// Builds each entry fresh and reuses the local variable only to hold it until AddSound.
		/// </summary>
		public override void Init ()
		{
			CSoundObject sound = new CSoundObject(1f, "Enviroment/Collectable/MoneyPlus",1f);
			this.AddSound(sound);
			sound = new CSoundObject(1f, "Enviroment/Collectable/GetIOneoffItem",1f);
			this.AddSound(sound);
			sound = new CSoundObject(1f, "Specials/Actions/WeaponsChanger", 1f);
			this.AddSound(sound);
			
			CMusicObject music = new CMusicObject("dramaticEntrance", 1f, "Music/dramaticEntrance" , "dramatic");
			this.AddSound(music);
			music = new CMusicObject("dramaticSilentMusic", 1f, "Music/dramaticSilentMusic", "dramatic");
			this.AddSound(music);
			music = new CMusicObject("jazzMusic_01", 1f, "Music/jazzMusic_01", "jazz");
			this.AddSound(music);
			music = new CMusicObject("jazzMusic_02", 1f, "Music/jazzMusic_02", "jazz");
			this.AddSound(music);
		}
	}
}
