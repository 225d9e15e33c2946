// Stand-in for the Unity engine (UnityEngine.UI): Selectable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>
		/// Unlike Unity's, this ignores any parent CanvasGroup's interactable flag.
		/// </summary>
		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}
	}
}
