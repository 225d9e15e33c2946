/*
 * Adds List to the sibling StyledComboBox on start, then destroys only this component.
 */
using UnityEngine;

[RequireComponent(typeof(StyledComboBox))]
public class ComboBoxItemList : MonoBehaviour {
	
	public string[] List;
	
	// Use this for initialization
	void Start () {


		this.GetComponent<StyledComboBox>().AddItems(this.List);
		Destroy(this);
	}
}
