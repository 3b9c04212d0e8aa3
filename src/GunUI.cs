using UnityEngine;

/// <summary>
/// Skin holder with no behavior of its own.
/// </summary>
public class GunUI : MonoBehaviour {
	
	public GUISkin skin;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{	
	}
}
