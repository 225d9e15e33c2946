using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
	/// <summary>
	/// When one of button is disable others are enable and vv. 
	/// </summary>
	public class CButtonToggleComponent : MonoBehaviour
	{
		/// <summary>
		/// Every entry needs a Button component.
		/// </summary>
		[SerializeField]
		protected GameObject[] gameObjects; 
		protected Button[] buttonComponents;
		protected bool isInit;

		/// <summary>
		/// Inits componetns  - important for GameObject find and get component method can't be called from awake method
		/// </summary>
		protected void Init()
		{
			if(this.isInit) return;

			this.buttonComponents = new Button[this.gameObjects.Length];
			for (int i=0; i < this.buttonComponents.Length; i++) 
			{
				this.buttonComponents[i] = this.gameObjects[i].GetComponent<Button>();
			}
			this.isInit = true;
		}

		/// <summary>
		/// Enable button on ohter index, disable - enable interactivity
		/// </summary>
		/// <param name="pIndex">Index of underActiv Button Object form Array</param>
		public void ToggleButton(int pIndex)
		{
			this.Init();
			for (int i=0; i< this.buttonComponents.Length; i++) 
			{
				// Only the button at pIndex is disabled. An index outside the range leaves all of
				// them interactable.
				this.buttonComponents[i].interactable = pIndex == i ? false : true ;
			}
		}
	}
}
