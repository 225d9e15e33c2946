/*
 * Profile row showing a league title, value and percentage; Start asserts the three text meshes
 * are assigned, and Set copies the given strings onto them.
 */
using UnityEngine;


using SolvoTix;


   
namespace RenteNix
{
	public class ProfileLeagueItem : MonoBehaviour
	{
		public tk2dTextMesh valueText;
		public tk2dTextMesh titleText;
		public tk2dTextMesh percentText;
        
		private void Start()
		{
			Libs.Assert.IsAssigned(valueText);
			Libs.Assert.IsAssigned(titleText);
			Libs.Assert.IsAssigned(percentText);
		}
        
		public void Set(string title, string value, string percents, bool curr)
		{
			titleText.text = title;
			valueText.text = value;
			percentText.text = percents;
		}
	}
}
