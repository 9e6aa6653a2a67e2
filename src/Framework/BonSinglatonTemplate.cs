/// <summary>
/// Plain lazy singleton: the first access of instance creates the object; setting _instance to
/// null makes the next access create a fresh one.
/// </summary>
public class BonSinglatonTemplate<T> where T : class, new()
{
	protected static T _instance;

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

	public BonSinglatonTemplate()
	{
		// Registered before the subclass constructor runs, so an access of instance from inside
		// that constructor returns this object instead of building another one.
		if (_instance == null)
		{
			_instance = this as T;
		}
	}
}
