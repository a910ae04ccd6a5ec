using UnityEngine;

public class TireSmoke : MonoBehaviour {

	private ParticleSystem particleSystem;
	private float maxEmissionRate;

	private bool lastState;

	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
		// The emission rate read at start is the "on" level, and activate switches between it and
		// zero.
		maxEmissionRate = particleSystem.emissionRate;
	}

	public void activate(bool st){
		// The rate is written only on a change. Because lastState starts false, activate(false)
		// before any true does nothing.
		if(st!=lastState){
			lastState = st;
			if(st){
				particleSystem.emissionRate = maxEmissionRate;
	
			}else{
				particleSystem.emissionRate = 0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
