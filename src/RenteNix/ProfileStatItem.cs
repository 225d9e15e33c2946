/*
 * Two-field profile row whose Set writes a title and value and stripes by index like the league
 * rows: odd rows get lighter green text with the background hidden, even rows get darker text with
 * it shown.
 */
using UnityEngine;


using SolvoTix;


   
namespace RenteNix
{
	public class ProfileStatItem : MonoBehaviour
	{
		public tk2dTextMesh statTitle;
		public tk2dTextMesh statValue;
        
		private void Start()
		{
			Libs.Assert.IsAssigned(statTitle);
			Libs.Assert.IsAssigned(statValue);
		}

		public void Set(int ind, string title, string value)
		{
			statTitle.text = title;
			statValue.text = value;

			var background = Exts.Get2dSprite (gameObject);

			if (ind % 2 == 1)
			{
				Exts.SetColor(statTitle, 140, 218, 109, 1);
				Exts.SetColor(statValue, 140, 218, 109, 1);
				if(background) background.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				Exts.SetColor(statTitle, 101, 185, 67, 1);
				Exts.SetColor(statValue, 101, 185, 67, 1);
				if(background) background.GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
