// Stand-in for the Supersonic SDK: SupersonicError (code and description of a failed call).
public class SupersonicError
{
	public SupersonicError(int code, string description)
	{
		this.code = code;
		this.description = description;
	}

	public int code { get; private set; }
	public string description { get; private set; }

	public int getCode() { return code; }
	public string getDescription() { return description; }

	public override string ToString()
	{
		return code + " : " + description;
	}
}
