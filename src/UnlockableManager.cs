/*
 * Manages the shop of background themes and ball skins. It keeps the unlocked indices as
 * comma-wrapped strings in PlayerPrefs, shows or hides each item's price label, and applies the
 * chosen theme's colours to renderers, labels and the quad colour switcher. Awake loads both
 * strings, applies the saved or forced theme, and then sets the price labels, so the label pass
 * runs last. A click on a theme either selects it or unlocks it, while a ball is unlocked only
 * after CreditsManager.removeCredits returns true. The picked theme index is saved on every
 * selection and restored on the next Awake.
 */
using UnityEngine;
using System.Collections.Generic;


public class UnlockableManager : MonoBehaviour {
	#region Private
	/// <summary>
	/// Charged in ballClicked for ball purchases, so it must be assigned before a locked ball can
	/// be clicked.
	/// </summary>
	[SerializeField]
	private CreditsManager creditsManager;

	[SerializeField]
	private Renderer bgLinesRenderer, bgLinesRenderer2;
	[SerializeField]
	private Renderer[] backgroundRenderer;
	[SerializeField]
	private Renderer[] electricityObjs;
	[SerializeField]
	private Renderer[] plugsObjs;
	[SerializeField]
	private UILabel[] labels;
	[SerializeField]
	private UITexture[] textures;
	[SerializeField]
	private TextMesh cablesMesh;
	[SerializeField]
	private Renderer quadRenderer;
	[SerializeField]
	private QuadColorSwitcher quadColorSwitcher;
	[SerializeField]
	private UITexture backgroundShadow;

	[SerializeField]
	private SpriteRenderer playerRenderer;

	[SerializeField]
	private TrailRenderer trailRenderer;

	[SerializeField]
	private ParticleSystem leftTrail;
	[SerializeField]
	private ParticleSystem rightTrail;
	[SerializeField]
	private ParticleSystem boom;

	/// <summary>
	/// When negative, Awake uses the saved pick and randomizeColors a random one. When zero or
	/// more, that index is forced in both places, so it must be below backgrounds.Length.
	/// </summary>
	[SerializeField]
	private int forceBgColor = -1;
	#endregion

	#region Background class
	/// <summary>
	/// One purchasable theme. selectBackground reads its colours and quadColors, and
	/// initBackgrounds reads price and priceLabel, whose parent object is toggled, so the label
	/// needs a parent.
	/// </summary>
	[System.Serializable]
	class Background {
		[SerializeField]
		public int price;

		[SerializeField]
		public Texture2D texture;
		[SerializeField]
		public UITexture mainTexture;
		[SerializeField]
		public UILabel priceLabel;
		[SerializeField]
		public UITexture shadowTexture;

		[SerializeField]
		public Color bgTintColor, electricityColor, plugsColor, textColor, bgLinesColor, bgLinesColor2;
		[SerializeField]
		public List<Color> quadColors;

		[SerializeField]
		public int xTiling, yTiling;
	}
	#endregion

	#region Ball class
	/// <summary>
	/// One ball skin. Its price is charged in ballClicked, and the parent of priceLabel is shown
	/// while the ball is locked.
	/// </summary>
	[System.Serializable]
	class Ball {
		[SerializeField]
		public int price;

		[SerializeField]
		public Sprite sprite;
		[SerializeField]
		public Color spriteTint;
		[SerializeField]
		public UITexture mainTexture;
		[SerializeField]
		public UILabel priceLabel;
		[SerializeField]
		public UITexture shadowTexture;
	}
	#endregion

	[SerializeField]
	private Background[] backgrounds;
	[SerializeField]
	private Ball[] balls;

	[SerializeField]
	private int selectedTextureSize = 85, unselectedTextureSize = 70, selectedBallTextureSize = 40, unselectedBallTextureSize = 50;

	/// <summary>
	/// Comma-wrapped unlocked indices; unlocking 2 and then 5 gives ",2,,5,". PlayerPrefs returns
	/// "" for a missing key. Index 0 need not be stored, because both unlock checks treat it as
	/// unlocked.
	/// </summary>
	private string unlockedBackgrounds = string.Empty, unlockedBalls = string.Empty;

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run background 0 is picked,
	/// and it always counts as unlocked.
	/// </summary>
	private int getPickedBackgroundIndex() {
		return PlayerPrefs.GetInt("pickedBackground");
	}

	private int getPickedBallIndex() {
		return PlayerPrefs.GetInt("pickedBall");
	}

	private void setPickedBackgroundIndex(int index) {
		PlayerPrefs.SetInt("pickedBackground", index);
	}

	private void setPickedBallIndex(int index) {
		PlayerPrefs.SetInt("pickedBall", index);
	}

	/// <summary>
	/// The unlock strings are loaded before anything calls isUnlocked. selectBackground hides the
	/// chosen item's price label, but initBackgrounds runs afterwards and resets every label by
	/// unlock state, so a forced locked theme still shows its price.
	/// </summary>
	void Awake() {
		unlockedBackgrounds = PlayerPrefs.GetString("unlockedBackgrounds");
		unlockedBalls = PlayerPrefs.GetString("unlockedBalls");

		int bg = getPickedBackgroundIndex();
		if(forceBgColor < 0) {
			selectBackground(bg);
		} else {
			selectBackground(forceBgColor);
		}

		initBackgrounds();
		initBalls();
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the pick is 0 to
	/// backgrounds.Length - 1. The pick ignores unlock state, and selectBackground saves it as the
	/// picked index.
	/// </summary>
	public void randomizeColors() {
		if(forceBgColor < 0) {
			selectBackground(Random.Range(0, backgrounds.Length));
		} else {
			selectBackground(forceBgColor);
		}
	}

	#region Click events
	/// <summary>
	/// An unlocked index is simply applied. A locked one goes to unlockBackground, which records
	/// it, saves it and applies it in one step.
	/// </summary>
	public void backgroundClicked(int index) {
		if(isUnlocked(index)) {
			selectBackground(index);
		} else {
			unlockBackground(index);
		}
	}

	/// <summary>
	/// A ball that is already unlocked does nothing here. For a locked ball the price is deducted
	/// first, and unlockBall runs only when removeCredits reports success.
	/// </summary>
	public void ballClicked(int index) {
		if (!isBallUnlocked(index)) {
			if (creditsManager.removeCredits(balls[index].price)) {
				unlockBall(index);
			}
		}
	}
	#endregion

	#region Unlock/init methods
	/// <summary>
	/// Index 0 is always unlocked. Other indices are found by their comma-bounded token: with
	/// ",12," stored, 12 matches, but 1 and 2 do not.
	/// </summary>
	private bool isUnlocked(int index) {
		if(index == 0) {
			return true;
		}

		if (unlockedBackgrounds.Contains("," + index + ",")) {
			return true;
		}
		return false;
	}

	private bool isBallUnlocked(int index) {
		if (index == 0) {
			return true;
		}

		if (unlockedBalls.Contains("," + index + ",")) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes every price text, then shows the parent of each price label only for locked themes.
	/// </summary>
	private void initBackgrounds() {
		for(int i = 0; i < backgrounds.Length; i++) {
			if(isUnlocked(i)) {
				backgrounds[i].priceLabel.text = backgrounds[i].price + "";
				backgrounds[i].priceLabel.transform.parent.gameObject.SetActive(false);
			} else {
				backgrounds[i].priceLabel.text = backgrounds[i].price + "";
				backgrounds[i].priceLabel.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The same pass as initBackgrounds, applied to balls with isBallUnlocked.
	/// </summary>
	private void initBalls() {
		for (int i = 0; i < balls.Length; i++) {
			if (isBallUnlocked(i)) {
				balls[i].priceLabel.text = balls[i].price + "";
				balls[i].priceLabel.transform.parent.gameObject.SetActive(false);
			} else {
				balls[i].priceLabel.text = balls[i].price + "";
				balls[i].priceLabel.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Updates the cached string and PlayerPrefs together, so isUnlocked and the next Awake agree,
	/// then applies the theme.
	/// </summary>
	private void unlockBackground(int index) {
		unlockedBackgrounds += "," + index + ",";
		PlayerPrefs.SetString("unlockedBackgrounds", unlockedBackgrounds);
		selectBackground(index);
	}

	/// <summary>
	/// Works like unlockBackground, but selectBall only hides this ball's price label.
	/// </summary>
	private void unlockBall(int index) {
		unlockedBalls += "," + index + ",";
		PlayerPrefs.SetString("unlockedBalls", unlockedBalls);
		selectBall(index);
	}

	/// <summary>
	/// Reloads from PlayerPrefs when the cached string is empty, and falls back to ",0," so that
	/// the default ball is listed. Splitting ",2,,5," on commas gives empty pieces that TryParse
	/// rejects, so the result is [2, 5]; the fallback gives [0].
	/// </summary>
	public List<int> getUnlockedBalls() {
		if (unlockedBalls.Equals(string.Empty) || unlockedBalls == null) {
			unlockedBalls = PlayerPrefs.GetString("unlockedBalls");
			if (unlockedBalls == null || unlockedBalls.Equals(string.Empty)) {
				unlockedBalls += ",0,";
			}
		}
		List<int> returnArray = new List<int>();
		string[] split = unlockedBalls.Split(',');

		foreach(string s in split) {
			s.Replace(",", string.Empty);
		}

		foreach(string s in split) {
			int a;
			if(int.TryParse(s, out a)) {
				returnArray.Add(a);
			}
		}
		return returnArray;
	}
	#endregion

	/// <summary>
	/// index must be within 0..backgrounds.Length-1, or the array access throws. The electricity
	/// colour also tints the player sprite and the boom particles.
	/// </summary>
	private void selectBackground(int index) { 

		backgrounds[index].priceLabel.transform.parent.gameObject.SetActive(false);

		playerRenderer.color = backgrounds[index].electricityColor;

		boom.startColor = backgrounds[index].electricityColor;

		// Writing through sharedMaterials changes the shared material itself, so every renderer
		// using that material takes the colour.
		foreach (Renderer r in backgroundRenderer) {
			r.sharedMaterials[0].color = backgrounds[index].bgTintColor;
		}

		foreach(Renderer r in electricityObjs) {
			r.sharedMaterials[0].color = backgrounds[index].electricityColor;
		}

		foreach(Renderer r in plugsObjs) {
			r.sharedMaterials[0].SetColor("_Color", backgrounds[index].plugsColor);
		}

		// materials gives each line renderer its own material instance, so only these two
		// renderers change.
		bgLinesRenderer.materials[0].color = backgrounds[index].bgLinesColor;
		bgLinesRenderer2.materials[0].color = backgrounds[index].bgLinesColor2;

		foreach (UILabel r in labels) {
			r.color = backgrounds[index].textColor;
		}

		foreach(UITexture t in textures) {
			t.color = backgrounds[index].textColor;
		}

		cablesMesh.color = backgrounds[index].textColor;
		backgroundShadow.color = backgrounds[index].bgTintColor;

		quadColorSwitcher.setColors(backgrounds[index].quadColors);
		quadColorSwitcher.start();

		// Saved last, so an exception in any colour write above leaves the previous pick stored.
		setPickedBackgroundIndex(index);
	}

	/// <summary>
	/// Only hides the price label of the unlocked ball.
	/// </summary>
	private void selectBall(int index) {
		balls[index].priceLabel.transform.parent.gameObject.SetActive(false);
	}
}
