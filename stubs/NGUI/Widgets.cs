// Replacement for NGUI's widgets (global namespace): they hold state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1f;
	public int width = 100;
}

public class UISprite : UIWidget {}

public class UILabel : UIWidget {
	public string text = "";
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIToggle : MonoBehaviour {
	public bool value;
}
