/*
 * Leaderboard row: CheckActivation shows the row only while it lies within visibleBorder
 * vertically of leaguePositionObject, and Set fills its texts, online sprite, colours and striped
 * background from a player's entry.
 */
using UnityEngine;


using SolvoTix;


   
namespace RenteNix
{
	public class ProfileLeaguePositionItem : MonoBehaviour
	{
		[Space(10f)]
		public GameObject leaguePositionObject;

		[Space(10f)]
		public tk2dTextMesh positionText;
		public tk2dTextMesh nameText;
		public tk2dTextMesh levelText;
		public tk2dTextMesh pointsText;
		public tk2dSprite onlineSprite;
        
		public bool loaded = false;
		/// <summary>
		/// Starts true to match an active object, so the first check calls SetActive only if the
		/// row is out of range.
		/// </summary>
		private bool lastActivated = true;
		protected float visibleBorder = 250;

		private void Start()
		{
			Libs.Assert.IsAssigned(leaguePositionObject);
			Libs.Assert.IsAssigned(positionText);
			Libs.Assert.IsAssigned(nameText);
			Libs.Assert.IsAssigned(levelText);
			Libs.Assert.IsAssigned(pointsText);
			Libs.Assert.IsAssigned(onlineSprite);

            
		}

		public bool CheckActivation()
		{
			// Unloaded rows report invisible without changing their active state.
			if(!loaded)
				return false;

			var y = leaguePositionObject.transform.InverseTransformPoint(transform.position).y;
			// In leaguePositionObject's local space, a y of 300 with border 250 hides the row,
			// while -250 still shows it.
			var newEnabled = y >= -visibleBorder && y <= visibleBorder;

			if(newEnabled != lastActivated)
			{
				gameObject.SetActive(newEnabled);
				lastActivated = newEnabled;
			}
			return newEnabled;
		}

		private void SetTextsColor(Color color) 
		{
            
			Exts.SetColor (positionText, color);
			Exts.SetColor (nameText, color);
			Exts.SetColor (levelText, color);
			Exts.SetColor (pointsText, color);


		}


		public void Set(int ind, bool online, int position, string name, int level, long points, bool highlighted)
		{
			positionText.text = RenteNix.Utils.GetNumber(position) + ".";
			nameText.text = string.IsNullOrEmpty(name) ? "-" : name;
			levelText.text = RenteNix.Utils.GetNumber(level);
			pointsText.text = RenteNix.Utils.GetNumber(points);

			var background = Exts.Get2dSprite (gameObject);
            
			onlineSprite.SetSprite(online ? "online" : "offline");

			if (highlighted) {
				// 1/255 scales byte channels to Unity's 0–1 range, so 255 gives 1 and 227 about
				// 0.89.
				float COLOR_RANGE = (0.003921569f);
				Color RGB = new Color(255*COLOR_RANGE, 227*COLOR_RANGE, 140*COLOR_RANGE, 1f);
				SetTextsColor (RGB);
			}

			// Odd rows get lighter text and no background, even rows get a visible background; a
			// highlighted row keeps its highlight colour on both.
			if (ind % 2 == 1)
			{
				if (!highlighted) {
					float COLOR_RANGE = (0.003921569f);
					Color RGB = new Color(140*COLOR_RANGE, 218*COLOR_RANGE, 109*COLOR_RANGE, 1f);
					SetTextsColor (RGB);
				}

				if(background) background.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				if (!highlighted) {
					float COLOR_RANGE = (0.003921569f);
					Color RGB = new Color(101*COLOR_RANGE, 185*COLOR_RANGE, 67*COLOR_RANGE, 1f);
					SetTextsColor (RGB);
				}

				if(background) background.GetComponent<Renderer>().enabled = true;
			}
		}

		private void OnDestroy()
		{
			leaguePositionObject = null;

			positionText = null;
			nameText = null;
			levelText = null;
			pointsText = null;
			onlineSprite = null;
		}
	}
}
