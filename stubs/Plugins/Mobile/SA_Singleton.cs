// Stand-in for the mobile plug-ins' SA_Singleton: gives a manager class one shared instance.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}
			return _instance;
		}
	}
}
