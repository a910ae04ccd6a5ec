/*
 * Makes an object vanish when something tagged Player enters its 2D trigger. It hides the
 * renderer, plays the optional particle for one second, then deactivates itself; OnEnable shows
 * the renderer again so the object can be reused.
 */
using UnityEngine;
using System.Collections;

public class DisableOnTrigger : MonoBehaviour {

	[SerializeField]
	private ParticleSystem animParticle;

	void OnTriggerEnter2D(Collider2D c) {
		
		if(c.gameObject.CompareTag("Player")) {

			StartCoroutine("disappear");

		}

	}

	void OnEnable() {
		GetComponent<Renderer>().enabled = true;
		if(animParticle != null) {
			animParticle.gameObject.SetActive(false);
		}
	}

	private IEnumerator disappear() {
		GetComponent<Renderer>().enabled = false;
		if(animParticle != null) {
			animParticle.gameObject.SetActive(false);
			animParticle.gameObject.SetActive(true);
			animParticle.Play();
			yield return new WaitForSeconds(1);
			animParticle.gameObject.SetActive(false);
		}
		gameObject.SetActive(false);

	}

}
