/*
 * Applies the shadow, sound and music toggles to one light and two audio sources through static
 * methods. Start copies the inspector references into static fields and applies each button's
 * current state. The static setters need those fields, so they can be used only after Start has
 * run.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	[SerializeField] private SettingsOptionButton shadowsButton;
	[SerializeField] private SettingsOptionButton soundButton;
	[SerializeField] private SettingsOptionButton musicButton;

	[SerializeField] private Light _directionalLight;
	[SerializeField] private AudioSource _uiAudioSource;
	[SerializeField] private AudioSource _musicSource;

	private static Light directionalLight;
	private static AudioSource uiAudioSource;
	private static AudioSource musicSource = null;

	public static bool shadowsDisabled = false;
	public static bool soundDisabled = false;
	public static bool musicDisabled = false;

	void Start(){

		musicSource = _musicSource;
		uiAudioSource = _uiAudioSource;
		directionalLight = _directionalLight;

		setShadowsDisabled(shadowsButton.isTurnedOff());
		setSoundDisabled(soundButton.isTurnedOff());
		setMusicDisabled(musicButton.isTurnedOff());

	}

	public static bool isShadowDisabled(){

		return shadowsDisabled;

	}

	public static bool isSoundDisabled(){

		return soundDisabled;

	}

	public static bool isMusicDisabled(){

		return musicDisabled;

	}

	public static void setShadowsDisabled(bool disabled){

		shadowsDisabled = disabled;

		if (disabled){

			// On shows hard shadows, off shows none.
			directionalLight.shadows = LightShadows.None;

		} else{

			directionalLight.shadows = LightShadows.Hard;

		}

	}

	public static void setSoundDisabled(bool disabled){

		soundDisabled = disabled;

		if (disabled){
			
			uiAudioSource.volume = 0;
			
		} else{
			
			// Sound on restores UI volume to 0.64 and music on restores 0.27; off sets volume 0
			// without stopping playback.
			uiAudioSource.volume = 0.64f;
			
		}

	}

	public static void setMusicDisabled(bool disabled){

		musicDisabled = disabled;
		
		if (disabled){
			
			musicSource.volume = 0;
			
		} else{
			
			musicSource.volume = 0.27f;
			
		}
		
	}

}
