/*
 * At start, looks up the scene's GameManager, the MenuSystemSub and a LabelText on this object.
 * PauseGame only flips showmainmenu, and ShowMessage forwards a timed centered message to
 * MenuSystemSub.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public GUISkin skin;
	private GameManager gameManager;
	
	private MenuSystemSub menuSystemSub;
	
	bool showmainmenu;
	
	public LabelText TextLabel;
	
	public AudioClip menuSound;
	
	void Start()
	{
		if(FindObjectOfType<GameManager>())
		{			
		gameManager = FindObjectOfType<GameManager>();
		}
		
		if(FindObjectOfType<MenuSystemSub>())
		{			
		menuSystemSub = FindObjectOfType<MenuSystemSub>();
		}
		
		if(GetComponent<LabelText>())
		{			
		TextLabel = GetComponent<LabelText>();
		}
	}
	
	void Update()
	{
		
	}
	
	public void PauseGame()
	{
		if(!showmainmenu){
		showmainmenu = true;
		}
		else
		{
		showmainmenu = false;
		}
	}
	
	void OnGUI()
	{	
	}
	
	
	public void ShowMessage(string text, float time)
	{
		// menuSystemSub is null if none was found at Start, and this call then throws.
		menuSystemSub.DrawTextCenterScreen(text,time);
	}
}
