/*
 * Reorders the free-coins items each time the window opens and refreshes the home screen credits
 * when it closes.
 */
using UnityEngine;
using System.Collections.Generic;
using SolvoTix;

namespace RenteNix
{
	public class FreeCoinsWindow : Window
	{		
		[Space(10)]
		public List<FreeCoinsItem> items =  new List<FreeCoinsItem>();
		
		private float yDiff = 120f;
		private float yStart = 50f;
		
		override public void OnShowWindowStart()
		{						
			base.OnShowWindowStart();		
			
			// sort
			float y = yStart + yDiff;
						
			foreach(FreeCoinsItem fci in items)			
			{					
				if(!fci.IsDone() && fci.CheckShow())
				{				
					fci.gameObject.SetLocalPositionY(y);
					y -= yDiff;					
				}						
			}
			
			foreach(FreeCoinsItem fci in items)			
			{					
				if(fci.IsDone() && fci.CheckShow())
				{	
					fci.gameObject.SetLocalPositionY(y);
					y -= yDiff;						
				}							
			}		
		}
		
		public override void OnStartWindowHide()
		{
			// Flushes stored claim flags and times before the home controller rereads credits.
			PlayerPrefs.Save();
				
			GameObject go = GameObject.FindGameObjectWithTag("homeController");
			if(go)
			{
				HomeController hc = go.GetComponent<HomeController>();
				
				if(hc)
				{
					hc.RefreshCredits();
					hc = null;
				}
				
				go = null;
			}			
		}
	}
}
