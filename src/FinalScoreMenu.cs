/*
 * Game-over screen that draws the score and wave of a GameManager found in the scene. Two buttons
 * destroy that manager and then load either the Demo scene or the Mainmenu scene.
 */
using UnityEngine;

public class FinalScoreMenu : MonoBehaviour {

	public GUISkin skin;
	public Texture2D logoGame;
	
	private GameManager gameManager;
	
	public AudioClip menuSound;
	
	void Start()
	{
		// If no GameManager exists, gameManager stays null and OnGUI skips the score, score
		// caption and wave lines.
		if(FindObjectOfType<GameManager>())
		{			
		gameManager = FindObjectOfType<GameManager>();
		}
	}

	void OnGUI()
	{
		if(skin)
		GUI.skin = skin;
		
		// Without a skin of its own, the default skin in use is styled.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
GUI.Box(new Rect(0,Screen.height/2 - 120,Screen.width,220),"GAME OVER");
			
		if(gameManager)
		{
		// Font size is set on the shared label style, so it carries into later labels and later
		// frames. That is why it is set again before each label group.
		GUI.skin.label.fontSize = 50;
		GUI.Label(new Rect(Screen.width/2-250,Screen.height/2 - 65,500,80),gameManager.Score.ToString());
		
			GUI.skin.label.fontSize = 22;
		GUI.Label(new Rect(Screen.width/2-250,Screen.height/2+10,500,50),"SCORE");		
		
			GUI.skin.label.fontSize = 22;
		GUI.Label(new Rect(Screen.width/2-250,Screen.height/2+50,500,50),"WAVE "+gameManager.Wave.ToString());		
		}
		
				GUI.skin.label.fontSize = 25;
		if(GUI.Button(new Rect(Screen.width/2-150,Screen.height/2+120,300,40),"TRY AGAIN"))
		{
			AudioSource.PlayClipAtPoint(menuSound,Vector3.zero);
			
			// GameManager.End keeps the manager alive across the scene load, so it is destroyed
			// here to let the next scene start with its own.
			if(FindObjectOfType<GameManager>())
			{
			Destroy(FindObjectOfType<GameManager>().gameObject);
			}
			
			Application.LoadLevel("Demo");
		}
		
		if(GUI.Button(new Rect(Screen.width/2-150,Screen.height/2+170,300,40),"MAIN MENU"))
		{
			AudioSource.PlayClipAtPoint(menuSound,Vector3.zero);
			
			if(FindObjectOfType<GameManager>())
			{
			Destroy(FindObjectOfType<GameManager>().gameObject);
			}
			
			Application.LoadLevel("Mainmenu");
		}
		
		GUI.skin.label.fontSize = 14;
		GUI.Label(new Rect(Screen.width/2-250,Screen.height-55,500,50),"Insect The Alien Shooter Starter Kit \n By Sample Author. www.sample-studio.example");
	}
}
