using UnityEngine;

public class MenuUI : MonoBehaviour {
	public GUISkin skin;
	public Texture2D logoGame;
	public AudioClip menuSound;
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI () {
		if (skin) {
			GUI.skin = skin;
		}
		// This changes the skin in use, the asset itself when one is set. The size is set again
		// before the footer, so the order of draws matters.
		GUI.skin.label.fontSize = 25;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		// The buttons are 300 wide and centred horizontally by subtracting half the width.
		if (GUI.Button (new Rect (Screen.width/2-150, Screen.height/2+100, 300, 40),"START GAME")) {
			AudioSource.PlayClipAtPoint(menuSound, Vector3.zero);
			Application.LoadLevel("DemoPCversion");
		}
		if (GUI.Button (new Rect (Screen.width/2-150, Screen.height/2+150, 300, 40),"WEBSITE")) {
			AudioSource.PlayClipAtPoint(menuSound, Vector3.zero);
			Application.OpenURL ("http://www.shooterkit.example/");
		}
		// The logo is 924 wide and centred by subtracting 462.
		GUI.DrawTexture (new Rect(Screen.width/2-462, Screen.height/2-200, 924, 250), logoGame);
		
		GUI.skin.label.fontSize = 14;
		GUI.Label (new Rect(Screen.width/2-250, Screen.height-55, 500, 50),
			"Insect The Alien Shooter Starter Kit \n By Sample Author. www.shooterkit.example");
	}
}
