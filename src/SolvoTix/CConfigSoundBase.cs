/*
 * Base for sound configurations: a subclass overrides Init to register sound objects by name
 * through AddSound, and the controller reads a copy of that table through sounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
	public class CConfigSoundBase : MonoBehaviour
	{
		protected Dictionary<string, CSoundObject> _sounds = new Dictionary<string, CSoundObject>();

		public Dictionary<string, CSoundObject> sounds { get { return new Dictionary<string, CSoundObject>(_sounds); } }

		public virtual void Init() { }

		protected void AddSound(CSoundObject pSoundObject)
		{
			// Dictionary.Add throws when two sounds share a name.
			_sounds.Add(pSoundObject.soundName, pSoundObject);
		}
	}
}
