/// <summary>
/// Lazy singleton base: Instance is created on first use.
/// </summary>
public class CreateIntance<T> where T : new() {

	private static T _Instance;

	public static T Instance{
		get{
			if(_Instance == null)
				_Instance = new T();
			return _Instance;
		}
	}
}
