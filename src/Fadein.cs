/*
 * Each GUI pass, bg is drawn over the whole screen and alpha moves a hundredth of its remaining
 * gap toward AlphaTo. FadeIn and FadeOut reset alpha and swap the target.
 */
using UnityEngine;

public class Fadein : MonoBehaviour {

	public Texture2D bg;
	
	public float AlphaTo;
	public float alpha=1;

    void Start() 
    {
    	if(AlphaTo > 0)
    	alpha = 0;
    }
    
    
    public void FadeIn()
    {
    	AlphaTo = 0;
    	alpha = 1;
    }
    
    public void FadeOut()
    {
    	AlphaTo = 1;
    	alpha = 0;
    }

    void OnGUI() 
    {
    	if(bg)
    	{
    	alpha += (AlphaTo - alpha)/100;
    	GUI.color = new Color(1, 1, 1, alpha);

    	GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),bg);
    	}
    }
}
