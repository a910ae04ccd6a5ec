/*
 * Drives one traffic car along z toward a target point through its Rigidbody, checking a forward
 * raycast each frame. A stopped player ahead makes it brake to zero, while a moving one may make
 * it honk. A slower car ahead makes it ease off, and a stopped one makes it brake. OnEnable draws
 * a fresh speed each time the car is reused, and the car disables itself once it is near its
 * target.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {

	[SerializeField]private float speedRangeBegin = 1f;
	[SerializeField]private float speedRangeEnd = 2f;
	[SerializeField]private float speed = 1f;
	[SerializeField]private bool activated = true;
	[SerializeField]private Vector3 targetPoint;
	[SerializeField]private PlayerVisuals playerVisuals;
	[SerializeField]private bool overrideCheckingDistance;
	[SerializeField]private LayerMask layerMask;

	private Vector3 offset;
	private Vector3 pos;
	private Transform carTransform;
	private Rigidbody r;

	private int numberForLimiter;

	private AudioSource src;
	private float lastTimePlayed;

	private bool slowdown;

	private float checkDistance = 5f;
	[SerializeField] private bool randomFasterDriver = true;

	[SerializeField] private float checkingDistance = 5f;

	public void disableCarMovement(){
		activated = false;
	}

	// Use this for initialization
	void Start () {
		offset = new Vector3(0f, 0.4f, 0f);
		if(r==null){
			r = GetComponent<Rigidbody>();
		}
		lastTimePlayed = Time.time;
		src = GetComponent<AudioSource>();
		if(overrideCheckingDistance){
			checkDistance = checkingDistance;
		}
	}

	private void OnEnable(){
		if(r==null){
			r = GetComponent<Rigidbody>();
		}
		carTransform = transform;
		// Speed is drawn again on each enable, so a reused car gets a new speed.
		speed = Random.Range(speedRangeBegin, speedRangeEnd);
		if(playerVisuals!=null){
			playerVisuals.disable();
		}
    	if(randomFasterDriver){
	    	// Random.Range(0,22) returns 0 to 21 and only 1 matches, so about one car in 22 gets 3
	    	// extra speed.
	    	int rnd = Random.Range(0, 22);
	    	if(rnd==1){
	    		speed+=3f;
	    	}
    	}
    	pos = carTransform.position;
	}

	private void OnDisable(){
		slowdown = false;
	}

	public void setTargetPoint(Vector3 point){
		targetPoint = point;
	}
	
	// Update is called once per frame
	void Update () {
		if(!activated){
        	return;
		}
		if(carTransform == null){
			return;
		}
		RaycastHit hit;
		if(Physics.Raycast(carTransform.position+offset, carTransform.TransformDirection(Vector3.forward), out hit, checkDistance, layerMask)){
			if(!slowdown && hit.transform.gameObject.CompareTag("Player")){
				if(hit.rigidbody.velocity.magnitude<0.05f){
					slowdown = true;
				}else{
					playHonk();
				}
				
			}else if(!slowdown && hit.transform.gameObject.CompareTag("TrafficCar")){
				TrafficCar tr = hit.transform.gameObject.GetComponent<TrafficCar>();
				if(tr!=null){
					if(tr.speed<0.05f){
						slowdown = true;
					}else if(tr.speed<speed){
						// This eases off by 13 per second only while the car ahead is slower, so
						// the speeds converge instead of colliding.
						speed -= 13f * Time.deltaTime;
					}
				}
			}
		}
		// Only z changes; x and y keep the values read from the transform in OnEnable.
		if(targetPoint.z<pos.z){
			pos.z -= speed* Time.deltaTime;
		}else if(targetPoint.z>pos.z){
			pos.z += speed* Time.deltaTime;
		}
		r.MovePosition(pos);

		// This is checked only every 90th frame. Within 1.7 units of the target, the car is
		// disabled, which makes it free for its lane's pool again.
		if(Time.frameCount%90 == 0 && Vector3.Distance(pos, targetPoint) < 1.7f){
			gameObject.SetActive(false);
		}
		if(slowdown){
			// Braking runs at 10 per second: a speed of 2 reaches zero in 0.2 s, then slowdown
			// clears.
			speed -= 10f*Time.deltaTime;
			if(speed<0f){
				speed = 0f;
				slowdown = false;
			}
		}
	}

	private void playHonk(){
		// lastTimePlayed moves even when no sound plays, so a honk can be tried at most once per
		// second and then plays one time in ten.
		if(Time.time-lastTimePlayed>1f){
			lastTimePlayed = Time.time;
			if(src!=null){
				int random = Random.Range(0, 10);
				if(random==0 && !src.isPlaying && !Settings.isSoundDisabled()){
					src.Play();
				}
			}
		}
	}

	public void crashed(){
		if(speed>0f){
			slowdown = true;
			if(playerVisuals!=null){
				playerVisuals.enable();
			}
		}
	}
}
