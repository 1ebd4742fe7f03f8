/*
 * Drives the dust emitters on this object's children. Start caches each child's ParticleSystem and
 * emission module, then a self-restarting coroutine flips the shared fade flag every five seconds
 * and passes it to particleEmission. particleEmission(true) starts stopped systems at rate 20 and
 * schedules stopDelay to stop them five seconds later, while false only drops the rate to zero.
 */
using UnityEngine;
using System.Collections;

public class ParticalManager : MonoBehaviour {
	ParticleSystem [] pSystem;
	ParticleSystem.EmissionModule []emission;
	bool fadeInOut;
	[SerializeField] bool fade = true;
	float particalFadeValue;

	void Start () {
		// Every child is expected to carry a ParticleSystem, because a child without one yields
		// null and reading its emission then fails.
		pSystem = new ParticleSystem[transform.childCount];
		emission = new ParticleSystem.EmissionModule[transform.childCount];
			for (int i = 0; i < transform.childCount; i++) {
				pSystem [i] = transform.GetChild (i).GetComponent<ParticleSystem> ();
				emission [i] = pSystem [i].emission;
			}

		StartCoroutine (particleOnOff());
	}
		
	public void particleEmission(bool emit)
	{
		for (int i = 0; i < pSystem.Length; i++) {
			if (emit && !pSystem[i].isPlaying) {
				pSystem [i].Play ();
				// Emission modules are handles, so setting the rate on the cached copy changes the
				// live system.
				emission [i].rateOverTime = 20;
				StartCoroutine (stopDelay());
			} else {
				fade = true;
				emission [i].rateOverTime = 0;
			}

		}
	}
	IEnumerator particleOnOff()
	{
		fade = !fade;
		particleEmission (fade);
		yield return new WaitForSeconds (5f);
		// The coroutine restarts itself instead of looping, so the cycle runs until this object is
		// disabled or destroyed.
		StartCoroutine (particleOnOff ());
	}

	IEnumerator stopDelay()
	{
		fade = false;
		yield return new WaitForSeconds (5f);
		for (int i = 0; i < pSystem.Length; i++) {
			emission [i].rateOverTime = 0;
			pSystem [i].Stop ();
		}
	}

	IEnumerator playDelay()
	{
		yield return new WaitForSeconds (5f);
		for (int i = 0; i < pSystem.Length; i++) {
			pSystem [i].Play ();
			emission [i].rateOverTime = 20;
		}
	}
}
