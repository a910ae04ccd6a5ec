using UnityEngine;

/// <summary>
/// One option button of the settings screen. Its state is saved per option; nothing saved means on.
/// </summary>
public class SettingsOptionButton : MonoBehaviour {

	public enum Option {
		Shadows, Sound, Music
	}

	[SerializeField] private Option option;

	private string getKey(){

		return option.ToString().ToLower() + "Disabled";

	}

	public bool isTurnedOff(){

		return PlayerPrefs.GetInt(getKey()) == 1;

	}

	/// <summary>
	/// NGUI click flips the option, saves it and applies it.
	/// </summary>
	private void OnClick(){

		bool off = !isTurnedOff();

		PlayerPrefs.SetInt(getKey(), off ? 1 : 0);

		if (option == Option.Shadows){

			Settings.setShadowsDisabled(off);

		} else if (option == Option.Sound){

			Settings.setSoundDisabled(off);

		} else{

			Settings.setMusicDisabled(off);

		}

	}

}
