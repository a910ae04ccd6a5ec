/*
 * Moves the car toward its current target point each frame, at a speed that grows with the score,
 * and asks spawner.getNextTarget for the next point on arrival. On arrival it aims the car at the
 * new point and, when that point is more than 3 units away, eases the camera roll to match over
 * 0.6 seconds. A turn is chosen once per target, either by a horizontal touch drag forwarded to
 * the target's EnvironmentPart or by the arrow keys through turn. chosenDir carries that choice
 * into the next getNextTarget call, and locked holds off another turn until the camera roll
 * finishes or the car is reset. endGame hides the car and later freezes time, and resetCar
 * restores the start pose after waitTime.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 startEulerAngles;

	[SerializeField] private PointsCounter pointsCounter;
	[SerializeField] private CreditsManager creditsManager;
	[SerializeField] private ParticleSystem particles;
	[SerializeField] private TrailRenderer trail;
	[SerializeField] private ParticleSystem wallTrailLeft;
	[SerializeField] private ParticleSystem wallTrailRight;
	[SerializeField] private UnlockableManager unlockableManager;
	[SerializeField] private GameManager gameManager;
	[SerializeField] private Transform cameraTransform;
	[SerializeField] private EllipsoidParticleEmitter emitter;
	
	private bool activated = false;
	private Rigidbody2D carRigidbody = null;
	private Transform carTransform = null;
	[SerializeField] private Transform rendererTransform;
	[SerializeField] private Transform bgTransform;
	private float bgStartY;
	private float lastTempY;
	
	public Spawner spawner;
	/// <summary>
	/// Score at which the speed formula in Update reaches maxMaxSpeed; with the defaults 8 and 10,
	/// 15 points give 9.
	/// </summary>
	[SerializeField] private int maxSpeedAtPoints = 30;
	[SerializeField] private float minMaxSpeed = 8;
	[SerializeField] private float maxMaxSpeed = 10;
	private float maxSpeed = 10;
	[SerializeField] private GameObject turnRightObj;
	[SerializeField] private GameObject turnLeftObj;

	[SerializeField] public float waitTime = 0.4f;

	private bool collided = false;

	private Vector2 dragAmount = new Vector2(0,0);


	/// <summary>
	/// Point the car drives to; targetPart is the EnvironmentPart on its parent, kept in step with
	/// target and used for the drag and movement callbacks.
	/// </summary>
	private Transform target;
	private EnvironmentPart targetPart;

	private bool collidedDisabled = false;

	private float turningTime = 0.15f;

	private float currentCarRotation = 0;
	private bool locked = false;
	private bool colliding = false;
	private int chosenDir = 0; // -1 -> left, 1 -> right

	private float rotation = 45;

	private bool rotateCamera = false;
	private float rotationStartTime = 0;
	private float startRotation = 0;

	/// <summary>
	/// Precondition: t's parent must carry an EnvironmentPart, which is cached for the drag
	/// handlers.
	/// </summary>
	public void setTarget(Transform t){

		target = t;

		targetPart = target.parent.GetComponent<EnvironmentPart>();

	}


	/// <summary>
	/// Doubles dif and caps it at 100, then interpolates: dif 25 gives 50, so 8 + 2 * 0.5 = 9 with
	/// the defaults; dif 50 or more gives maxMaxSpeed. While activated, Update recomputes maxSpeed
	/// from the score.
	/// </summary>
	public void setMaxSpeed(int dif){

		dif *= 2;

		if (dif > 100){

			dif = 100;

		}

		maxSpeed = minMaxSpeed + (maxMaxSpeed - minMaxSpeed) * (dif/100f);

	}

	public void setCreditsManager(CreditsManager mn){

		creditsManager = mn;

	}



	public Transform getTransform(){

		return carTransform;

	}


	private void dragStart(GameObject obj){

	}

	private void dragged(GameObject obj, Vector2 v){

		if (target == null){

			return;

		}


		// dragAmount is the total movement since the touch began (Update clears it on
		// TouchPhase.Began), so direction and progress describe the whole gesture, not the last
		// frame.
		dragAmount += v;

		int dir;

		// A zero or leftward total counts as left (-1).
		if (dragAmount.x > 0){
			
			dir = 1;
			
		} else{
			
			dir = -1;
			
		}

		// Progress is horizontal distance in inches times 1.2: at 326 dpi a 163-pixel drag is 0.5
		// inch, giving 0.6.
		float progr = Mathf.Abs(dragAmount.x/Screen.dpi) * 1.2f;

		targetPart.dragging(dir, progr);


	}

	private void dragEnd(GameObject obj){

		if (target == null){

			return;

		}

		int dir;
		
		if (dragAmount.x > 0){
			
			dir = 1;
			
		} else{
			
			dir = -1;
			
		}

		// On release only the final direction is passed on; dragAmount is cleared so the next
		// gesture starts from zero.
		targetPart.dragged(dir);



		dragAmount = new Vector2(0,0);

	}


	/// <summary>
	/// Records the start pose for resetCarAfterWait to restore; the emitter and both wall trails
	/// begin switched off.
	/// </summary>
	void Start () {

		emitter.emit = false;

		carRigidbody = GetComponent<Rigidbody2D>();
		carTransform = transform;

		startPos = transform.position;
		startEulerAngles = transform.eulerAngles;

		if (bgTransform != null){

			bgStartY = bgTransform.position.y;

		}

		wallTrailLeft.enableEmission = false;
		wallTrailRight.enableEmission = false;

	}

	public void freezeCar(){

		activated = false;

	}

	public void unfreezeCar(){

		activated = true;

		// A positive trail time lets the trail show again after resetCarAfterWait set it to 0.
		trail.time = 2f;

	}

	/// <summary>
	/// Raises collidedDisabled for 0.3 seconds of scaled time.
	/// </summary>
	private IEnumerator disableCollided(){

		collidedDisabled = true;

		yield return new WaitForSeconds(0.3f);

		collidedDisabled = false;

	}

	public void turn(int val, int from){ // from: -1 - left, 1 - right

		// A turn is ignored while another is pending (locked) or when there is no target.
		if (locked || target == null){
			
			return;
			
		}

		locked = true;

		// A target above the top of the camera view (viewport y > 1) can't be turned at yet, so
		// the lock is released and nothing else changes.
		if (cameraTransform.GetComponent<Camera>().WorldToViewportPoint(target.position).y > 1){

			locked = false;
			
			return;
			
		}

		// Only the first choice per target counts; Update sets chosenDir back to 0 on arrival.
		// rotation is 45 degrees toward the chosen side plus the signed angle from the camera's
		// roll to the car's.
		if (chosenDir == 0){
			
			if (from == -1){
				
				chosenDir = -1;

				rotation = 45 + Mathf.DeltaAngle(cameraTransform.eulerAngles.z, carTransform.eulerAngles.z);

				target.parent.GetComponent<EnvironmentPart>().turnAnim(-1);

			} else if (from == 1){
				
				chosenDir = 1;

				rotation = -45 + Mathf.DeltaAngle(cameraTransform.eulerAngles.z, carTransform.eulerAngles.z);

				target.parent.GetComponent<EnvironmentPart>().turnAnim(1);

			}
			
		}

	}


	/// <summary>
	/// Sets the same left-turn state as turn(-1, -1) but skips its lock and visibility checks; it
	/// yields nothing, so it all runs inside the StartCoroutine call.
	/// </summary>
	private IEnumerator startAnimLeft(){

		chosenDir = -1;

		rotation = 45 + Mathf.DeltaAngle(cameraTransform.eulerAngles.z, carTransform.eulerAngles.z);

		Debug.Log("animLeft: " + carTransform.localEulerAngles.z);

		target.parent.GetComponent<EnvironmentPart>().turnAnim(-1);

		yield break;

	}

	private IEnumerator startAnimRight(){
		
		chosenDir = 1;

		rotation = -45 + Mathf.DeltaAngle(cameraTransform.eulerAngles.z, carTransform.eulerAngles.z);

		Debug.Log("animRight: " + carTransform.localEulerAngles.z);

		target.parent.GetComponent<EnvironmentPart>().turnAnim(1);

		yield break;

	}

	public void Lock(){

		locked = true;

	}

	// Update is called once per frame
	void Update () {

		if (bgTransform != null){

			// Whenever the car's y is 100 or more units from lastTempY, the background moves up
			// 100 and lastTempY follows the car; from 0, reaching y = 100 lifts it one step.
			if (Mathf.Abs(lastTempY - transform.position.y) >= 100){

				lastTempY = transform.position.y;

				Vector3 pos = bgTransform.position;

				pos.y += 100;

				bgTransform.position = pos;

			}

		}

		if (rotateCamera){

			if (target != null){

				// Over 0.6 seconds the roll goes from startRotation to the negated car angle the
				// shorter way round, so 350 to 10 turns through 20 degrees, not 340.
				if (Time.time - rotationStartTime < 0.6f){

					Vector3 eul = cameraTransform.eulerAngles;

					eul.z = startRotation + Mathf.DeltaAngle(startRotation, -currentCarRotation) * ((Time.time - rotationStartTime)/0.6f);
				
					cameraTransform.eulerAngles = eul;

				} else{

					// At the end the roll is set exactly and stored as the next start, and the
					// turn lock is released.
					Vector3 eul = cameraTransform.eulerAngles;
				
					eul.z = -currentCarRotation;

					cameraTransform.eulerAngles = eul;

					startRotation = cameraTransform.eulerAngles.z;

					rotateCamera = false;

					locked = false;

				}

			}

		}

		if (activated && carRigidbody != null && carTransform != null){

			// Only the first touch is read; its phases drive the drag handlers.
			if (Input.touchCount > 0){
				
				TouchPhase ph = Input.touches[0].phase;
				
				if(ph == TouchPhase.Began){
					
					dragAmount = new Vector2(0,0);
					
					dragStart(null);
					
				} else if(ph == TouchPhase.Moved){
					
					dragged(null, Input.touches[0].deltaPosition);
					
				} else if(ph == TouchPhase.Ended){
					
					dragEnd(null);
					
				}
				
			}

			if (target == null){

				return;
				
			}

			// On arrival the next target comes from the direction chosen for this one, and
			// chosenDir is cleared so a new turn can be picked.
			if (Vector3.Distance(carTransform.position, target.position) < 0.1f){
				
				target = spawner.getNextTarget(chosenDir);

				targetPart = null;

				rotationStartTime = Time.time;

				chosenDir = 0;
				if (target == null){
					
					return;
					
				}
				
				if (Vector3.Distance(carTransform.position, target.position) > 3f){
					
					rotateCamera = true;
					
				}
				
				targetPart = target.parent.GetComponent<EnvironmentPart>();
				
				Vector3 direction = target.position - carTransform.position;
				direction.Normalize();
				
				// Atan2 measures from the +x axis, and subtracting 90 aims the car's local up axis
				// at the target: a target straight above gives 90 - 90 = 0.
				float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
				
				carTransform.rotation = Quaternion.Euler(0, 0, angle - 90);
				
				currentCarRotation = carTransform.eulerAngles.z;
				
			}
			
			if (target == null){
				
				return;
				
			}
			
			targetPart.playerMoved(carTransform.position);
			
			// Arrow keys give the same turn as touch, and only while no direction is chosen for
			// this target.
			if (chosenDir == 0){
				
				if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					
					turn(-1, -1);
					
				} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
					
					turn(1, 1);
					
				}
			
			}

			// Speed rises linearly with the score; once maxSpeed reaches maxMaxSpeed it is held
			// there on later frames.
			if (maxSpeed < maxMaxSpeed){

				maxSpeed = (maxMaxSpeed-minMaxSpeed) * ((float)pointsCounter.getPoints() / (float)maxSpeedAtPoints) + minMaxSpeed;
				
			} else{

				maxSpeed = maxMaxSpeed;

			}

			float step = maxSpeed * Time.deltaTime;

			// MoveTowards stops at the target rather than passing it, so the arrival check can
			// fire.
			carTransform.position = Vector3.MoveTowards(carTransform.position, target.position, step);
			
		} else{

			maxSpeed = 0;

		}
		
	}

	public void resetCar(){
		
		// The coroutine is started by name, so this string must match resetCarAfterWait.
		StartCoroutine("resetCarAfterWait");
	
	}
	
	/// <summary>
	/// Waits waitTime in scaled time, then puts the car, background, trail, particles and camera back
	/// to their start state. Trail time 0 wipes the old trail.
	/// </summary>
	IEnumerator resetCarAfterWait(){
		
		yield return new WaitForSeconds(waitTime);

		Time.timeScale = 1;

		trail.time = 0;

		transform.position = startPos;
		transform.eulerAngles = startEulerAngles;

		// lastTempY is zeroed as the background returns to bgStartY, so the 100-unit steps count
		// again from y = 0.
		lastTempY = 0;

		if (bgTransform != null){

			Vector3 bgPos = bgTransform.position;

			bgPos.y = bgStartY;

			bgTransform.position = bgPos;

		}

		GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
		GetComponent<Rigidbody2D>().angularVelocity = 0;

		particles.time = 0;
		particles.gameObject.SetActive(false);

		rendererTransform.GetComponent<SpriteRenderer>().enabled = true;

		trail.enabled = true;
		carRigidbody.isKinematic = false;

		Vector3 eul = cameraTransform.eulerAngles;

		eul.z = 0;
	
		cameraTransform.eulerAngles = eul;

		// Camera roll and the turn lock are cleared so the next run starts level and can turn.
		startRotation = 0;
		rotateCamera = false;
		
		locked = false;
		
	}

	private void OnTriggerEnter2D(Collider2D c){

		// Each entry into a trigger tagged Credit adds one credit.
		if (c.gameObject.CompareTag("Credit")){

			creditsManager.addCredits(1);

		}

	}

	public void endGame(){

		// Only acts while the state is Playing.
		if (gameManager.getState().Equals(GameManager.State.Playing)){

			gameManager.end();

			// Particles restart from time 0, and the sprite and trail are hidden; the body is
			// stopped and made kinematic.
			particles.time = 0;
			particles.gameObject.SetActive(true);

			particles.Play();

			rendererTransform.GetComponent<SpriteRenderer>().enabled = false;

			trail.enabled = false;

			carRigidbody.velocity = new Vector2(0, 0);
			carRigidbody.isKinematic = true;

			wallTrailLeft.enableEmission = false;
			wallTrailRight.enableEmission = false;

			StartCoroutine("turnOffTime");

		}

	}

	private IEnumerator turnOffTime(){

		// After 1.3 seconds time is frozen, but only if the game has reached EndScreen by then.
		yield return new WaitForSeconds(1.3f);

		if (gameManager.getState().Equals(GameManager.State.EndScreen)){

			Time.timeScale = 0;

		}

	}

}
