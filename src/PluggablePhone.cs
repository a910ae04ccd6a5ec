/*
 * A plug-in target on the track. Dragging moves a plug through the first half of the plug clip;
 * releasing in the matching direction plays the rest, awards credits or a point and marks the
 * phone plugged. When the player passes, wentThrough plays the side cable clip, and if the phone
 * was plugged it turns on 0.35 seconds later. Each OnEnable rewinds both clips paused at the start
 * and clears the trail; 0.2 seconds later it shows batteries for the current score and restores a
 * 60-second trail. active is true from enabling until the phone is plugged, passed or disabled.
 */
using UnityEngine;
using System.Collections;

public class PluggablePhone : MonoBehaviour {
	
	[SerializeField] private bool isCredit;
	[SerializeField] private GameObject firstBattery;
	[SerializeField] private GameObject secondBattery;
	[SerializeField] private GameObject thirdBattery;
	[SerializeField] private Animation sideCableAnimation;
	[SerializeField] private Animation sideCablePlugAnimation;
	[SerializeField] private GameObject turnedOnObj;
	public int ID;
	public bool yAxis;
	[SerializeField] public PointsCounter pointsCounter;

	public CreditsManager creditsManager;
	[SerializeField] private TrailRenderer trailRenderer;
	[System.NonSerialized] public bool active = true;
	private bool plugged = false;

	[SerializeField] private int twoCreditsAtPoints = 40;
	[SerializeField] private int threeCreditsAtPoints = 80;

	private int sideCableDir = 1;

	/// <summary>
	/// dir 1 or -1 picks a facing; on the y axis any dir other than 1 faces 180. The stored dir
	/// filters later drag calls.
	/// </summary>
	public void setDir(int dir){

		if (!yAxis){

			if (dir == 1){
				
				transform.localEulerAngles = new Vector3(0, 180, 90);
				
			} else if (dir == -1){
				
				transform.localEulerAngles = new Vector3(0, 180, -90);
				
			}

		} else{

			if (dir == 1){

				transform.localEulerAngles = new Vector3(0, 180, 0);
				
			} else{

				transform.localEulerAngles = new Vector3(0, 180, 180);

			}

		}

		sideCableDir = dir;

	}

	void OnEnable(){

		if (sideCableAnimation != null){

			sideCablePlugAnimation["side-cable-plug-right"].normalizedTime = 0;
			sideCablePlugAnimation["side-cable-plug-right"].speed = 0;
			sideCablePlugAnimation.Play ("side-cable-plug-right");
			
			sideCableAnimation["sidecableanim-right"].normalizedTime = 0;
			sideCableAnimation["sidecableanim-right"].speed = 0;
			sideCableAnimation.Play ("sidecableanim-right");

		}

		active = true;
		plugged = false;

		turnedOnObj.SetActive(false);

		// Trail time 0 clears the trail until enableTrail sets it to 60.
		trailRenderer.time = 0;

		StartCoroutine("enableTrail");

	}

	private IEnumerator enableTrail(){

		yield return new WaitForSeconds(0.2f);

		if (isCredit){
			
			firstBattery.SetActive(true);
			
			// Battery count follows strict score thresholds: with the defaults, 40 points show one
			// battery, 41 show two and 81 show three. endedMovingPlug awards credits on the same
			// thresholds.
			if (pointsCounter.getPoints() > threeCreditsAtPoints){
				
				secondBattery.SetActive(true);
				thirdBattery.SetActive(true);
				
			} else if (pointsCounter.getPoints() > twoCreditsAtPoints){
				
				secondBattery.SetActive(true);
				thirdBattery.SetActive(false);
				
			} else{
				
				secondBattery.SetActive(false);
				thirdBattery.SetActive(false);
				
			}
			
		}
		
		trailRenderer.time = 60;

	}

	void OnDisable(){

		active = false;

		trailRenderer.time = 0;

	}

	public void movePlug(int dir, float progress){

		// Drags toward the other side are ignored.
		if (dir != sideCableDir){

			return;

		}

		progress = Mathf.Clamp(progress, 0, 1);

		// Progress 0..1 maps onto the first half of the clip, and speed 0 holds the pose: 0.6
		// shows normalized time 0.3.
		sideCablePlugAnimation["side-cable-plug-right"].normalizedTime = progress/2;
		sideCablePlugAnimation["side-cable-plug-right"].speed = 0;
		sideCablePlugAnimation.Play ("side-cable-plug-right");

	}

	public void endedMovingPlug(int dir){

		if (dir != sideCableDir){

			return;
			
		}

		// Release resumes from the midpoint at 1.3x speed, playing the second half.
		sideCablePlugAnimation["side-cable-plug-right"].normalizedTime = 0.5f;
		sideCablePlugAnimation["side-cable-plug-right"].speed = 1.3f;
		sideCablePlugAnimation.Play ("side-cable-plug-right");

		if (isCredit){

			if (pointsCounter.getPoints() > threeCreditsAtPoints){
				
				creditsManager.addCredits(3);
				
			} else if (pointsCounter.getPoints() > twoCreditsAtPoints){
				
				creditsManager.addCredits(2);

			} else{

				creditsManager.addCredits(1);

			}


		} else{

			pointsCounter.addPoint();

		}

		plugged = true;
		active = false;
		
	}

	public void wentThrough(){

		if (plugged){

			sideCableAnimation["sidecableanim-right"].normalizedTime = 0;
			sideCableAnimation["sidecableanim-right"].speed = 1;
			sideCableAnimation.Play ("sidecableanim-right");

			StartCoroutine("turnOn");

		} else{

			// Without a plug, passing only deactivates the phone.
			active = false;

		}

	}

	private IEnumerator turnOn(){

		yield return new WaitForSeconds(0.35f);

		turnedOnObj.SetActive(true);

		// Once lit, credit phones also hide their batteries, rewind the plug and clear the trail.
		if (isCredit){

			firstBattery.SetActive(false);
			thirdBattery.SetActive(false);
			secondBattery.SetActive(false);

			sideCablePlugAnimation["side-cable-plug-right"].normalizedTime = 0;
			sideCablePlugAnimation["side-cable-plug-right"].speed = 0;
			sideCablePlugAnimation.Play ("side-cable-plug-right");

			trailRenderer.time = 0;

		}


	}
}
