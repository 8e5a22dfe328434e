// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UIAtlas, UIButton, UISlider, UIToggle, UISpriteAnimation): they hold the state the code sets.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public override float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize => new Vector2(width, height);
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize = 16;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	public void UpdateNGUIText() { NGUIText.fontSize = fontSize; NGUIText.rectWidth = width; }
}

// Art isn't shipped, so an atlas is only a name and MakePixelPerfect keeps the set size.
public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// The NGUI click message: runs onClick while the button is enabled.
	public void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	public bool value
	{
		get { return mValue; }
		set { if (mValue == value) return; mValue = value; UIToggle last = current; current = this; EventDelegate.Execute(onChange); current = last; }
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}
