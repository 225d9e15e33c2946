namespace SolvoTix
{
	// A MonoSingleton that lives for the whole run (DontDestroyOnLoad).
	public class MonoSingletonPersistent<T> : MonoSingleton<T> where T : MonoSingletonPersistent<T>
	{
		protected override bool Persistent
		{
			get { return true; }
		}
	}
}
