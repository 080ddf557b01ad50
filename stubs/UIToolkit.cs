// Stand-in for the 2D GUI toolkit (UI, UIText, UITextInstance, UISprite, UIProgressBar, UISlider, UIButton): plain state, nothing drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UITextAlignMode { Left, Center, Right }
public enum UITextVerticalAlignMode { Top, Middle, Bottom }
public enum UISliderLayout { VERTICAL, HORIZONTAL }

// Toolkit coordinates are screen pixels with the origin at the top left, y growing downwards.
// Positioning methods take the vertical offset first: positionFromCenter(yPercent, xPercent),
// pixelsFromTopLeft(top, left), pixelsFromTopRight(top, right), pixelsFromCenter(y, x).
public abstract class UIElement {
	public bool hidden;
	public bool destroyed { get; private set; }
	public Vector3 position;
	public Vector3 scale = new Vector3(1, 1, 1);
	public int depth;

	protected UIElement() { UI.live.Add(this); }

	public abstract string description { get; }
	public abstract float width { get; }
	public abstract float height { get; }
	// Screen-space box (top-left origin) the element covers.
	public abstract Rect bounds { get; }

	// Places the element so its box sits at (left, top); subclasses map the box onto position.
	protected abstract void place(float left, float top);

	public void positionFromTopLeft(float percentFromTop, float percentFromLeft) {
		place(percentFromLeft * Screen.width, percentFromTop * Screen.height);
	}
	public void positionFromCenter(float percentFromCenterY, float percentFromCenterX) {
		place(Screen.width * (0.5f + percentFromCenterX) - width / 2, Screen.height * (0.5f + percentFromCenterY) - height / 2);
	}
	public void pixelsFromTopLeft(int top, int left) { place(left, top); }
	public void pixelsFromTopRight(int top, int right) { place(Screen.width - right - width, top); }
	public void pixelsFromCenter(int fromCenterY, int fromCenterX) {
		place(Screen.width / 2f + fromCenterX - width / 2, Screen.height / 2f + fromCenterY - height / 2);
	}

	public virtual void destroy() {
		if (destroyed) return;
		destroyed = true;
		UI.live.Remove(this);
	}

	public override string ToString() {
		Rect b = bounds;
		return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at ({2:F0}, {3:F0}) {4:F0}x{5:F0}{6}",
			GetType().Name, description, b.x, b.y, b.width, b.height, hidden ? " hidden" : "");
	}
}

public class UI {
	public static readonly UI firstToolkit = new UI();
	// Every element created and not yet destroyed, in creation order; visible ones have !hidden.
	public static readonly List<UIElement> live = new List<UIElement>();
	/// <summary>
	/// Every sprite starts 64 pixels square here, unlike UIToolkit, whose sprites take their size
	/// from the texture atlas.
	/// </summary>
	public const float placeholderSize = 64;

	public UISprite addSprite(string filename, int xPos, int yPos) { return addSprite(filename, xPos, yPos, 1); }
	public UISprite addSprite(string filename, int xPos, int yPos, int depth) { return new UISprite(filename, xPos, yPos, depth); }

	static UISlider dragged;

	// The host calls this once a frame, after Input is updated: a visible slider follows the
	// mouse while button 0 is held after being pressed on it.
	public static void update() {
		Vector3 m = Input.mousePosition;
		Vector2 p = new Vector2(m.x, Screen.height - m.y);
		if (Input.GetMouseButtonDown(0)) {
			dragged = null;
			for (int i = live.Count - 1; i >= 0; i--) {
				UISlider s = live[i] as UISlider;
				if (s != null && !s.hidden && s.bounds.Contains(p)) { dragged = s; break; }
			}
		}
		if (dragged != null && (dragged.destroyed || dragged.hidden)) dragged = null;
		if (dragged != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))) dragged.drag(p);
		if (!Input.GetMouseButton(0)) dragged = null;
	}
}

public class UISprite : UIElement {
	public readonly string filename;
	float w = UI.placeholderSize, h = UI.placeholderSize;

	public UISprite(string filename, int xPos, int yPos, int depth) {
		this.filename = filename;
		this.depth = depth;
		position = new Vector3(xPos, yPos, 0);
	}

	public override string description { get { return filename; } }
	public override float width { get { return w * Math.Abs(scale.x); } }
	public override float height { get { return h * Math.Abs(scale.y); } }
	public override Rect bounds { get { return new Rect(position.x, position.y, width, height); } }
	protected override void place(float left, float top) { position = new Vector3(left, top, position.z); }

	// Sets the on-screen size in pixels.
	public void setSize(float width, float height) {
		w = scale.x != 0 ? width / Math.Abs(scale.x) : width;
		h = scale.y != 0 ? height / Math.Abs(scale.y) : height;
	}
}

public class UIProgressBar : UISprite {
	float v;
	public bool resizeTextureOnChange;

	public UIProgressBar(string filename, int xPos, int yPos, int depth) : base(filename, xPos, yPos, depth) { }
	public static UIProgressBar create(string filename, int xPos, int yPos) { return new UIProgressBar(filename, xPos, yPos, 1); }

	public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
	public override string ToString() { return base.ToString() + string.Format(CultureInfo.InvariantCulture, " value {0:F2}", v); }
}

public class UISlider : UISprite {
	public readonly string knobFilename;
	public readonly UISliderLayout layout;
	public readonly bool knobInFront;
	float v;

	public UISlider(string knobFilename, string trackFilename, int trackxPos, int trackyPos, UISliderLayout layout, int depth, bool knobInFront)
		: base(trackFilename, trackxPos, trackyPos, depth) {
		this.knobFilename = knobFilename;
		this.layout = layout;
		this.knobInFront = knobInFront;
	}
	public static UISlider create(string knobFilename, string trackFilename, int trackxPos, int trackyPos, UISliderLayout layout, int depth, bool knobInFront) {
		return new UISlider(knobFilename, trackFilename, trackxPos, trackyPos, layout, depth, knobInFront);
	}

	// 0 at the left (horizontal) or bottom (vertical) end of the track, 1 at the other.
	public float value { get { return v; } set { v = Mathf.Clamp01(value); } }

	internal void drag(Vector2 p) {
		Rect b = bounds;
		if (layout == UISliderLayout.HORIZONTAL) value = b.width > 0 ? (p.x - b.x) / b.width : 0;
		else value = b.height > 0 ? (b.yMax - p.y) / b.height : 0;
	}
	public override string ToString() { return base.ToString() + string.Format(CultureInfo.InvariantCulture, " value {0:F2}", v); }
}

public class UIButton : UISprite {
	public UIButton(string filename, int xPos, int yPos, int depth) : base(filename, xPos, yPos, depth) { }
}

public class UIText {
	public readonly string fontFilename, textureFilename;
	// Placeholder glyph cell in pixels at scale 1.
	public const float glyphWidth = 32, glyphHeight = 32;

	public UIText(string fontFilename, string textureFilename) {
		this.fontFilename = fontFilename;
		this.textureFilename = textureFilename;
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color,
		UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) {
		return new UITextInstance(this, text, xPos, yPos, scale, depth, color, alignMode, verticalAlignMode);
	}
}

// position is the anchor point; the alignment modes say where the text box lies around it.
public class UITextInstance : UIElement {
	public readonly UIText parentText;
	public string text;
	public float textScale;
	public Color color;
	public UITextAlignMode alignMode;
	public UITextVerticalAlignMode verticalAlignMode;

	public UITextInstance(UIText parentText, string text, float xPos, float yPos, float scale, int depth, Color color,
		UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) {
		this.parentText = parentText;
		this.text = text;
		this.textScale = scale;
		this.depth = depth;
		this.color = color;
		this.alignMode = alignMode;
		this.verticalAlignMode = verticalAlignMode;
		position = new Vector3(xPos, yPos, 0);
	}

	public override string description { get { return text; } }
	public override float width {
		get {
			int longest = 0;
			foreach (string line in (text ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
			return longest * UIText.glyphWidth * textScale * Math.Abs(scale.x);
		}
	}
	public override float height {
		get { return ((text ?? "").Split('\n').Length) * UIText.glyphHeight * textScale * Math.Abs(scale.y); }
	}
	float offsetX { get { return alignMode == UITextAlignMode.Left ? 0 : alignMode == UITextAlignMode.Center ? width / 2 : width; } }
	float offsetY {
		get { return verticalAlignMode == UITextVerticalAlignMode.Top ? 0 : verticalAlignMode == UITextVerticalAlignMode.Middle ? height / 2 : height; }
	}
	public override Rect bounds { get { return new Rect(position.x - offsetX, position.y - offsetY, width, height); } }
	protected override void place(float left, float top) { position = new Vector3(left + offsetX, top + offsetY, position.z); }
}
