// Stand-in for NGUI: the widgets (UIRect, UIWidget, UILabel, UISprite, UITexture), UIPanel, UIAtlas and AnimatedAlpha.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get
		{
			return color.a;
		}
		set
		{
			color = new Color(color.r, color.g, color.b, value);
		}
	}

	// Sizes the widget to its sprite or texture.
	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public override void MakePixelPerfect()
	{
		var sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite != null)
		{
			width = Mathf.RoundToInt(sprite.width * atlas.pixelSize);
			height = Mathf.RoundToInt(sprite.height * atlas.pixelSize);
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}

public class UIPanel : UIRect
{
	public int depth;
	private float _alpha = 1f;

	public override float alpha
	{
		get
		{
			return _alpha;
		}
		set
		{
			_alpha = value;
		}
	}
}

[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

// An atlas with a replacement passes every question on to it.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	private UIAtlas _replacement;
	private float _pixelSize = 1f;

	public UIAtlas replacement
	{
		get
		{
			return _replacement;
		}
		set
		{
			_replacement = value != this ? value : null;
		}
	}

	public float pixelSize
	{
		get
		{
			return _replacement != null ? _replacement.pixelSize : _pixelSize;
		}
		set
		{
			_pixelSize = value;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		return _replacement != null ? _replacement.GetSprite(name) : spriteList.Find(s => s.name == name);
	}
}

// Holds an alpha (for animations to drive) and applies it to the widget or panel beside it.
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	public void LateUpdate()
	{
		var rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = alpha;
		}
	}
}
