// Stand-in for the StyledComboBox UI asset: StyledComboBox (a list of items and a selected index; setting it raises OnSelectionChange).
using System;
using System.Collections.Generic;
using UnityEngine;

public class StyledComboBox : StyledItem
{
	public Action OnSelectionChange;
	[SerializeField] int selectedIndex;
	readonly List<object> items = new List<object>();

	public List<object> Items { get { return items; } }

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			selectedIndex = value;
			if (OnSelectionChange != null) OnSelectionChange();
		}
	}

	public void AddItems(params object[] list)
	{
		items.AddRange(list);
	}

	public void ClearItems()
	{
		items.Clear();
	}
}
