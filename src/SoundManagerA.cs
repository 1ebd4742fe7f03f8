/*
 * Sends gameplay sound requests to dedicated AudioSources assigned in the Inspector, and forwards
 * click sounds as one-shots through the SoundManager reference.
 */
using UnityEngine;

public class SoundManagerA: MonoBehaviour {
	public SoundManager m_soundManager;
	public AudioSource BuildingDestructinSource;
    public Transform BuildingSoundFxSource;
    public AudioSource CarSource;
	public AudioSource FoodFeedSoundSource;
	[SerializeField]AudioClip[] CarHitAudioClip;
	public AudioSource AmmoSoundSource;
	public AudioClip clickAudioClip;

    public void BuildingDestruction(Transform target )
	{
		BuildingDestructinSource.Play ();
		// Moving the effect transform to the building makes the positional audio come from that
		// spot.
		BuildingSoundFxSource.position = target.position;
    }

	public void CarHit()
	{
		// A hit is skipped while one is still playing, so overlapping hits don't restart the clip.
		if (CarSource.isPlaying) {
			return;
		}
		CarSource.clip = CarHitAudioClip [0];
		// Integer Random.Range excludes its maximum, so pitch is 1 or 2 and volume is 0.5 to 0.9.
		CarSource.pitch = Random.Range (1, 3);
		CarSource.volume = (float)Random.Range (5,10)/10;
		CarSource.Play ();
	}

	public void FoodFeed()
	{
		FoodFeedSoundSource.Play ();
	}

	public void AmmoFull()
	{
		AmmoSoundSource.Play ();
	}

	public void clickSound()
	{
		m_soundManager.PlayOneShot (clickAudioClip);
	}
}
