// Stand-in for Google Analytics V3: EventHitBuilder (the fields of an event hit; fluent setters).
public class EventHitBuilder
{
	string category = "", action = "", label = "";
	long value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
	public string GetEventCategory() { return category; }
	public string GetEventAction() { return action; }
	public string GetEventLabel() { return label; }
	public long GetEventValue() { return value; }
}
