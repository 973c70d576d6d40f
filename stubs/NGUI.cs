// Stand-in for the NGUI UI kit: not NGUI, only the members the game's scripts call, plus what the
// host needs to drive them (a button's click, a tween's motion). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }
	public Flip flip;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
	public int width;
	public int height;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (UISpriteData s in spriteList) list.Add(s.name);
		return list;
	}
}

public class BetterList<T>
{
	readonly List<T> items = new List<T>();
	public int size { get { return items.Count; } }
	public T this[int i] { get { return items[i]; } }
	public void Add(T item) { items.Add(item); }
}

/// <summary>A click runs onClick, the method the inspector wires; normalSprite also shows on the UISprite.</summary>
public class UIButton : MonoBehaviour
{
	public Action onClick;
	string mNormal;
	public string hoverSprite;
	public string pressedSprite;

	public string normalSprite
	{
		get { return mNormal; }
		set
		{
			mNormal = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}
}

/// <summary>The camera that takes the touches: the one on the object that carries this.</summary>
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake() { currentCamera = GetComponent<Camera>(); }
}

/// <summary>Moves localPosition between from and to over duration scaled seconds.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	float factor;
	AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;

	public void PlayForward() { direction = AnimationOrTween.Direction.Forward; }

	public void PlayReverse() { direction = AnimationOrTween.Direction.Reverse; }

	void Update()
	{
		factor = Mathf.Clamp01(factor + (int)direction * Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
