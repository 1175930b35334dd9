// Stand-in of the NGUI user-interface library (UILabel, UIInput, UIButton, UISprite, UITexture,
// UIToggle, UIPanel, TweenPosition, TweenScale) and of its input: StandIn.Ui presses, drags and
// types on objects and shows what is on screen. Not the real library: no drawing, no layout.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIInput : MonoBehaviour
{
	string mValue = "";
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UIButton : MonoBehaviour
{
	// A disabled button takes no press (StandIn.Ui.Press).
	bool mEnabled = true;
	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }
	/// <summary>Click handlers that the scene wires to the button.</summary>
	public List<Action> onClick = new List<Action>();
}

public class UIToggle : MonoBehaviour
{
	bool mValue;
	public bool value { get { return mValue; } set { mValue = value; } }
	public bool startsActive;
	/// <summary>Handlers run when a press changes the value.</summary>
	public List<Action> onChange = new List<Action>();
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	public float alpha = 1f;
}

// Interpolates over `duration` seconds of game time while the object is active.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	float elapsed;

	protected abstract void OnUpdate(float factor);

	protected void Restart(float seconds)
	{
		duration = seconds;
		elapsed = 0f;
		tweenFactor = 0f;
		if (seconds <= 0f) { tweenFactor = 1f; OnUpdate(1f); enabled = false; }
		else enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		tweenFactor = Mathf.Clamp01(elapsed / duration);
		OnUpdate(tweenFactor);
		if (tweenFactor >= 1f) enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		t.from = go.transform.localPosition;
		t.to = pos;
		t.Restart(duration);
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		t.from = go.transform.localScale;
		t.to = scale;
		t.Restart(duration);
		return t;
	}
}

namespace StandIn
{
	/// <summary>The touches NGUI would turn into events, and a text dump of the screen.</summary>
	public static class Ui
	{
		public static void Press(GameObject go)
		{
			UIButton button = go.GetComponent<UIButton>();
			if (button != null && !button.isEnabled) { Engine.Print("[ui] " + go.name + " is disabled"); return; }
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
			{
				toggle.value = !toggle.value;
				foreach (Action a in new List<Action>(toggle.onChange)) Run(go, a);
			}
			if (button != null)
				foreach (Action a in new List<Action>(button.onClick)) Run(go, a);
		}

		static void Run(GameObject go, Action a)
		{
			try { a(); }
			catch (Exception e) { Engine.ReportError("click on " + go.name, e); }
		}

		public static void Down(GameObject go) { go.SendMessage("OnPress", true); }
		public static void Up(GameObject go) { go.SendMessage("OnPress", false); }
		public static void Drag(GameObject go, Vector2 delta) { go.SendMessage("OnDrag", delta); }
		public static void Type(GameObject go, string text)
		{
			UIInput input = go.GetComponent<UIInput>();
			if (input == null) { Engine.Print("[ui] " + go.name + " is no input"); return; }
			input.value = text;
		}

		/// <summary>Prints (Engine.Print) one line for each label, input, button, toggle and visible sprite on an active object, in scene
		/// order, with the colour of a sprite or label that is not white; returns the same lines.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Engine.SceneOrder())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.GetComponents<Component>())
				{
					string line = null;
					if (c is UILabel) line = "label " + go.name + ": " + Esc(((UILabel)c).text);
					else if (c is UIInput) line = "input " + go.name + ": " + Esc(((UIInput)c).value);
					else if (c is UIButton) line = "button " + go.name + (((UIButton)c).isEnabled ? " (enabled)" : " (disabled)");
					else if (c is UIToggle) line = "toggle " + go.name + (((UIToggle)c).value ? ": on" : ": off");
					else if (c is UISprite && ((UISprite)c).color.a > 0f) line = "sprite " + go.name + Tint(((UISprite)c).color);
					else if (c is SpriteRenderer && ((SpriteRenderer)c).enabled) line = "sprite " + go.name + Tint(((SpriteRenderer)c).color);
					if (c is UILabel && ((UILabel)c).color != Color.white) line += "\ncolour " + go.name + Tint(((UILabel)c).color);
					if (line != null) { Engine.Print(line); sb.Append(line).Append('\n'); }
				}
			}
			return sb.ToString().TrimEnd('\n');
		}

		static string Tint(Color c) { return c == Color.white ? "" : ": " + (Color32)c; }

		static string Esc(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }
	}
}
