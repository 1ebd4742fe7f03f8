/*
 * Plays UI one-shot clips through the AudioSource that RequireComponent guarantees on this object.
 * Instance lazily finds the first SoundManager in the scene and caches it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	[SerializeField] AudioClip m_PopUpAudio;
	[SerializeField] AudioClip m_AmmoFillAudio;

	AudioSource m_AudioSource;
	private static SoundManager m_Instance;

	public static SoundManager Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = FindObjectOfType<SoundManager>();
			return m_Instance;
		}
	}

	void Awake ()
	{
		// The source is cached in Awake so that calls from other objects' Start methods already
		// find it.
		m_AudioSource = GetComponent<AudioSource> ();
	}

	public void PlayOneShot(AudioClip audioClip)
	{
		// PlayOneShot lets clips overlap without changing the source's assigned clip.
		m_AudioSource.PlayOneShot (audioClip);
	}

	public void PlayPopUpAudio()
	{
		m_AudioSource.PlayOneShot (m_PopUpAudio);
	}

	public void AmmoGotFull()
	{
		m_AudioSource.PlayOneShot (m_AmmoFillAudio);
	}
}
