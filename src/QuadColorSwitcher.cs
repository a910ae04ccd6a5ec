/*
 * Fades a material's colour between colours picked at random from a list, one fade every
 * switchTime seconds, while started.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuadColorSwitcher : MonoBehaviour {

	[SerializeField] private float switchTime = 5;

	private Material mat;

	private List<Color> colors;

	private bool activated = false;

	private float lastSwitchStartTime;

	private Color firstColor = Color.black;
	private Color secondColor = Color.black;

	public void start(){

		activated = true;
		lastSwitchStartTime = Time.time;

	}

	public void stop(){

		activated = false;

	}

	public void setColors(List<Color> colors){

		this.colors = colors;

		// mat comes from Awake, so this can run before Start.
		mat.color = colors[0];

		firstColor = getColor();
		secondColor = getColor();
	}

	/// <summary>
	/// Draws until the colour differs from both current ones; the list needs such a colour or the
	/// loop never ends.
	/// </summary>
	private Color getColor(){

		Color col = Color.white;

		do{

			col = colors[Random.Range(0, colors.Count)];

		}while(col.Equals(firstColor) || col.Equals(secondColor));

		return col;

	}

	// Use this for initialization
	void Awake () {
	
		mat = GetComponent<Renderer>().materials[0];

	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		if (!activated){
			
			return;
			
		}

		if (Time.time - lastSwitchStartTime >= switchTime){

			lastSwitchStartTime = Time.time;

			Color c = getColor();

			// The old target becomes the new start, so the fade continues without a jump.
			firstColor = secondColor;
			secondColor = c;
		}

		// t runs from 0 to 1 over switchTime: with 5 seconds, 2.5 seconds after a switch it is
		// halfway.
		mat.color = Color.Lerp(firstColor, secondColor, (Time.time - lastSwitchStartTime)/switchTime);

	}
}
