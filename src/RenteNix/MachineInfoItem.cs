/*
 * One row of the machine info list. Init either shows the named sprite from the given collection
 * at a uniform scale or hides the icon when no name is given, then sets the row text.
 */
using UnityEngine;
using Libs;

namespace RenteNix
{	
	public class MachineInfoItem : MonoBehaviour
	{
		public tk2dSprite icon;

		public tk2dTextMesh text;

		void Start()
		{
			Assert.IsAssigned(icon);
			Assert.IsAssigned(text);
		}

		public void Init(tk2dSpriteCollectionData collection, string spriteName, string txt, float scale)
		{
			if (string.IsNullOrEmpty(spriteName))
			{
				Exts.SetActive(icon, false);
			}
			else
			{
				Exts.SetActive(icon, true);
				
				icon.SetSprite(collection, spriteName);
				icon.transform.localScale = new Vector3(scale, scale, scale);
			}


			text.text = txt;
		}
	}
}
