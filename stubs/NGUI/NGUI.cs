// Stand-in for the NGUI widget kit: a small working replacement of the members that the game's
// scripts and the example call. Widgets hold their text, sprite name and colour (nothing is drawn);
// tweens really move their value over game time and, when done, run onFinished with
// UITweener.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate { callback = callback };
		list.Add(d);
		return d;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.callback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once }
	public enum Method { Linear, EaseOut }

	public static UITweener current;

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float elapsed;

	protected void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = duration > 0 ? Mathf.Min(1f, (elapsed - delay) / duration) : 1f;
		OnUpdate(method == Method.EaseOut ? (float)System.Math.Sin(t * System.Math.PI / 2) : t);
		if (t >= 1f)
		{
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// a tap on its object is SendMessage("OnClick")
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1, 1, 1);
		return go;
	}
}

// nothing scrolls here: the list always shows from its top
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}
