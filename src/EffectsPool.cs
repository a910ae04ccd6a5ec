/*
 * Pre-creates fixed pools of engine smoke and explosion particle systems on Start and hands out
 * the first free one on request, or null when none is free. If either prefab is unset, no pools
 * are built.
 */
using UnityEngine;

public class EffectsPool : MonoBehaviour {

	[SerializeField]
	private GameObject engineSmoke;

	[SerializeField]
	private GameObject explosion;

	private ParticleSystem[] engineSmokePool;
	private ParticleSystem[] explosionPool;

	[SerializeField]
	private int engineSmokePoolSize = 4;

	[SerializeField]
	private int explosionPoolSize = 4;

	void Start () {
		if(explosion == null || engineSmoke == null) {
			return;
		}
		engineSmokePool = new ParticleSystem[engineSmokePoolSize];
		for(int i = 0; i < engineSmokePoolSize; ++i) {
			engineSmokePool[i] = Instantiate(engineSmoke).GetComponent<ParticleSystem>();
			engineSmokePool[i].gameObject.SetActive(false);
		}

		explosionPool = new ParticleSystem[explosionPoolSize];
		for(int i = 0; i < explosionPoolSize; ++i) {
			explosionPool[i] = Instantiate(explosion).GetComponent<ParticleSystem>();
			explosionPool[i].gameObject.SetActive(false);
		}
	}

	public ParticleSystem getEngineSmoke() {
		ParticleSystem result = null;
		foreach(ParticleSystem ps in engineSmokePool) {
			// Smoke counts as free when its object is inactive or it is not playing; explosions
			// check only isPlaying.
			if(! ps.gameObject.activeSelf || ! ps.isPlaying) {
				result = ps;
				break;
			}
		}
		return result;
	}

	public ParticleSystem getExplosion() {
		ParticleSystem result = null;
		foreach(ParticleSystem ps in explosionPool) {
			if(! ps.isPlaying) {
				result = ps;
				break;
			}
		}
		return result;
	}
}
