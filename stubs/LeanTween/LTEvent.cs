// Stand-in for LeanTween: LTEvent (an event id and its data, for LeanTween.dispatchEvent listeners).
public class LTEvent
{
	public int id;
	public object data;

	public LTEvent(int id, object data)
	{
		this.id = id;
		this.data = data;
	}
}
