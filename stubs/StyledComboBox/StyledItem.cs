// Stand-in for the StyledComboBox UI asset: StyledItem (the base of the styled controls).
using UnityEngine;

public class StyledItem : MonoBehaviour
{
}
