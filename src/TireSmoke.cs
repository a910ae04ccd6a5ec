using UnityEngine;

public class TireSmoke : MonoBehaviour {

	private ParticleSystem particleSystem;
	private float maxEmissionRate;

	private bool lastState = true;

	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
		// The emission rate read at start is the "on" level, and activate switches between it and
		// zero.
		maxEmissionRate = particleSystem.emissionRate;
	}

	public void activate(bool st){
		// The rate is written only on a change. lastState starts true, as the emission is on at
		// start.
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
