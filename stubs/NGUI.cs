// Stand-in for the NGUI UI package: small working replacements of the widgets and tweens the game
// uses. There is no drawing; NGUI's OnClick reaches a script through GameObject.SendMessage.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text { get; set; } = string.Empty;
	public Color color { get; set; } = Color.white;
}

public class UITexture : MonoBehaviour {
	public Color color { get; set; } = Color.white;
}

public class UIButton : MonoBehaviour {
	public Color pressed { get; set; } = Color.grey;
	public Color defaultColor { get; set; } = Color.white;
}

public class UIPlayTween : MonoBehaviour { }

/// <summary>Fades from 1 to 0 over a second while enabled, then disables itself.</summary>
public class TweenAlpha : MonoBehaviour {
	public float value { get; private set; } = 1;
	private float factor;

	public void ResetToBeginning() {
		factor = 0;
		value = 1;
	}

	void Update() {
		factor = Mathf.Clamp(factor + Time.deltaTime, 0, 1);
		value = 1 - factor;
		if (factor >= 1) {
			enabled = false;
		}
	}
}
