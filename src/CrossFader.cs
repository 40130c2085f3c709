/*
 * Switches music by adding a new AudioSource at volume 0, playing the new clip on it, and fading
 * it in while the object's first AudioSource fades out and is then destroyed. Both static
 * overloads go through Instance, set in Awake. Each call stops any running fade and removes one
 * source when more than one exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CrossFader : MonoBehaviour
{
	public static CrossFader Instance;
	public AudioSource musicSource;
	void Awake()
	{
		Instance = this;
	}

	public static void Crossfade(AudioClip newTrack)
	{
		Instance.StopAllCoroutines();
		if(Instance.GetComponents<AudioSource>().Length > 1)
		{
			Destroy(Instance.GetComponent<AudioSource>());
		}
		AudioSource newSource = Instance.gameObject.AddComponent<AudioSource>();
		newSource.volume = 0;
		newSource.clip = newTrack;
		newSource.Play();
		Instance.musicSource = newSource;
		Instance.StartCoroutine(Instance.ActuallyCrossfade(newSource, 1, 1f));
	}

	public static void Crossfade(AudioClip newTrack, float targetVol,  float fadeTime)
	{

		// The whole switch is skipped when the first source already holds this clip, and the new
		// clip loops.
		if (Instance.GetComponents<AudioSource> ()[0].clip != newTrack)
		{
			Instance.StopAllCoroutines();
			if(Instance.GetComponents<AudioSource>().Length > 1)
			{
				Destroy(Instance.GetComponent<AudioSource>());
			}
			AudioSource newSource = Instance.gameObject.AddComponent<AudioSource>();
			newSource.volume = 0;
			newSource.clip = newTrack;
			newSource.loop = true;
			newSource.Play();
			Instance.musicSource = newSource;

			// Unless SoundState is soundAndMusic, the new source keeps playing at volume 0 and no
			// fade starts.
			if (PlayerPrefs.GetInt ("SoundState", (int)AudioManager.SoundStates.soundAndMusic) != (int)AudioManager.SoundStates.soundAndMusic) {
				return;
			}

			Instance.StartCoroutine(Instance.ActuallyCrossfade(newSource, targetVol, fadeTime));

		}
	}

	/// <summary>
	/// With fadeTime 2, at t = 0.5 the old source is at 75% of its start volume and the new one at
	/// 25% of the target; the target is written exactly once the loop ends.
	/// </summary>
	IEnumerator ActuallyCrossfade(AudioSource newSource, float targetVol, float fadeTime)
	{
		float t = 0.0f;
		float initialVolume = GetComponent<AudioSource>().volume;
		while (t < fadeTime)
		{
			GetComponent<AudioSource> ().volume = Mathf.Lerp (initialVolume, 0f, t/fadeTime);
			newSource.volume = Mathf.Lerp(0, targetVol, (t / fadeTime));
					t += Time.deltaTime;
			yield return null;
		}
		newSource.volume = targetVol;
		Destroy (GetComponent<AudioSource> ());
	}
}
