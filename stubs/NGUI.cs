// Stand-in for the NGUI widgets the scripts use (not NGUI): plain components holding what they show.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}
public class UILabel : UIWidget { public string text; }
public class UISprite : UIWidget { public string spriteName; }
public class UISlider : MonoBehaviour { public float sliderValue; }
public class UIButton : MonoBehaviour {}
public class UIPlaySound : MonoBehaviour {}
public class UIButtonScale : MonoBehaviour {}
