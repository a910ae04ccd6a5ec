/*
 * Switches the car's look between two states. disable sets the material to white and hides the
 * smoke and explosion objects. enable sets it to grey, restarts the explosion and turns on engine
 * smoke at 50 particles per second.
 */
using UnityEngine;

public class PlayerVisuals : MonoBehaviour {

	private Material material;
	[SerializeField] private ParticleSystem engineSmoke;
	[SerializeField] private ParticleSystem explosionParticle;

	// Use this for initialization
	void Start () {
	
		material = GetComponent<Renderer>().materials[0];

	}

	public void disable(){
		
		if (material != null){

			material.SetColor("_Color", Color.white);

		}

		if (engineSmoke != null){

			engineSmoke.gameObject.SetActive(false);

		}

		if (explosionParticle != null){

			explosionParticle.gameObject.SetActive(false);

		}

	}

	public void enable(){
		
		material.SetColor("_Color", Color.grey);

		explode();

		if (engineSmoke == null){
			return;
		}
		engineSmoke.gameObject.SetActive(true);
		engineSmoke.enableEmission = true;
		engineSmoke.emissionRate = 50;
		engineSmoke.Stop();
		engineSmoke.Play();

	}

	private void explode(){

		if (explosionParticle == null){

			return;

		}

		// Deactivating and reactivating the object restarts its particle systems from the
		// beginning.
		explosionParticle.gameObject.SetActive(false);
		explosionParticle.gameObject.SetActive(true);

		explosionParticle.Stop();
		explosionParticle.Play();

	}
	
}
