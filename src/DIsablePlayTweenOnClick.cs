/*
 * Switches between two groups on click. It turns off every UIPlayTween on one object, turns on
 * those on the other, and swaps the default colours of their background buttons. Start picks each
 * background button as the first UIButton on its object whose pressed colour is black.
 */
using UnityEngine;

public class DIsablePlayTweenOnClick : MonoBehaviour {

	[SerializeField]
	private GameObject playTweenToDisable;
	private UIPlayTween[] tweensToDisable;
	private UIButton disableBgButton;

	[SerializeField]
	private GameObject playTweenToEnable;
	private UIPlayTween[] tweensToEnable;
	private UIButton enableBgButton;

	[SerializeField]
	private Color disabledColor;

	[SerializeField]
	private Color enabledColor;

	void OnClick() {
		foreach(UIPlayTween tween in tweensToDisable) {
			tween.enabled = false;
		}
		foreach(UIPlayTween tween in tweensToEnable) {
			tween.enabled = true;
		}
		// The object whose tweens are switched off gets enabledColor and the other gets
		// disabledColor.
		disableBgButton.defaultColor = enabledColor;
		enableBgButton.defaultColor = disabledColor;
	}

	// Use this for initialization
	void Start () {
		tweensToDisable = playTweenToDisable.GetComponents<UIPlayTween>();
		tweensToEnable = playTweenToEnable.GetComponents<UIPlayTween>();

		UIButton[] buttons = playTweenToDisable.GetComponents<UIButton>();
		foreach(UIButton button in buttons) {
			if(button.pressed.Equals(Color.black)) {
				disableBgButton = button;
				break;
			}
		}

		buttons = playTweenToEnable.GetComponents<UIButton>();
		foreach(UIButton button in buttons) {
			if(button.pressed.Equals(Color.black)) {
				enableBgButton = button;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
