// Stand-in for dfGUI (Daikon Forge): the concrete controls (label, button, sprites, textbox, panels); they keep state, draw nothing.
using UnityEngine;

/// <summary>
/// The controls only store their values: every setter writes a field and notifies nothing, except
/// dfTextbox.Text, which on a different value signals OnTextChanged to the GameObject's components
/// and then calls the TextChanged handlers.
/// </summary>
public class dfLabel : dfControl {
	[SerializeField] private string text;
	[SerializeField] private Color color = Color.white;
	public string Text { get { return text; } set { text = value; } }
	public Color Color { get { return color; } set { color = value; } }
}

public class dfButton : dfControl {
	[SerializeField] private string text;
	[SerializeField] private string backgroundSprite;
	[SerializeField] private Color pressedBackgroundColor = Color.white;
	public string Text { get { return text; } set { text = value; } }
	public string BackgroundSprite { get { return backgroundSprite; } set { backgroundSprite = value; } }
	public Color PressedBackgroundColor { get { return pressedBackgroundColor; } set { pressedBackgroundColor = value; } }
}

public class dfSprite : dfControl {
	[SerializeField] private string spriteName;
	[SerializeField] private float fillAmount = 1f;
	public string SpriteName { get { return spriteName; } set { spriteName = value; } }
	/// <summary>Not clamped: callers count it down past zero.</summary>
	public float FillAmount { get { return fillAmount; } set { fillAmount = value; } }
}

public class dfSlicedSprite : dfSprite { }

public class dfTextureSprite : dfControl {
	[SerializeField] private Texture texture;
	[SerializeField] private Rect cropRect;
	[SerializeField] private bool cropTexture;
	public bool canChangeTransformManually;
	public Texture Texture { get { return texture; } set { texture = value; } }
	public Rect CropRect { get { return cropRect; } set { cropRect = value; } }
	public bool CropTexture { get { return cropTexture; } set { cropTexture = value; } }

	/// <summary>Size becomes the texture's size in pixels.</summary>
	public void ResetTextureSize() {
		if (texture != null) Size = new Vector2(texture.width, texture.height);
	}
}

public class dfTextbox : dfControl {
	[SerializeField] private string text = "";
	public event PropertyChangedEventHandler<string> TextChanged;
	public string Text {
		get { return text; }
		set {
			if (text == value) return;
			text = value;
			Signal("OnTextChanged", value);
			if (TextChanged != null) TextChanged(this, value);
		}
	}
}

/// <summary>A plain container (windows, groups).</summary>
public class dfPanel : dfControl { }

public class dfScrollPanel : dfControl { }
