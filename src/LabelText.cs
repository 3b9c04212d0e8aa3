/*
 * Shows one centered message. DrawTextCenterScreen sets the text and an end time. Each OnGUI pass
 * moves alpha a hundredth of the way toward 1 before that time and toward 0 after it.
 */
using UnityEngine;

public class LabelText : MonoBehaviour {
	
	public GUISkin skin;
	
	string textcenter = string.Empty;
	float textalpha;
	float texttime;
	
	void OnGUI()
	{	
		if(skin)
		GUI.skin = skin;
		
		if(Time.time < texttime)
		textalpha += (1 - textalpha)/100;
		else
		textalpha += (0 - textalpha)/100;
		
		GUI.color = new Color(1, 1, 1, textalpha);
	
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		GUI.skin.label.fontSize = 25;
		
		if(textcenter != string.Empty)
		{
		GUI.Label(new Rect(0,Screen.height/2 - 50,Screen.width,50),textcenter);
		}
	}
	
	public void DrawTextCenterScreen(string text, float time)
	{
		textcenter = text;
		texttime = Time.time + time;
	}
}
