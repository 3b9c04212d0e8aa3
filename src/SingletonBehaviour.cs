using UnityEngine;

/// <summary>
/// The subclass sets _instance itself (in Awake); instance hands it out.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T _instance;

	public static T instance {
		get { return _instance; }
	}
}
