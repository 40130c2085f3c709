/*
 * Plays sound effects through two AudioSources: randomCubeSource for the random clips and
 * effectsSource for all others. Every public Play method goes through PlayClip, which checks the
 * current sound state first. Awake puts this component in the static instance, so other scripts
 * call it through AudioManager.instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// The int values run 0 to 3 in this order, and SetSoundState casts an int straight to them, so
	/// reordering the members changes what stored ints mean.
	/// </summary>
	public enum SoundStates {
		musicOnly,
		muted,
		soundOnly,
		soundAndMusic
	}

	public static AudioManager instance;

	public AudioSource effectsSource;
	public AudioSource randomCubeSource;

	public AudioClip[] uiBackForwardClips;
	public AudioClip towerSpawnClip;
	public AudioClip pickupClip;
	public AudioClip cubePopClip;
	public AudioClip match2Clip;
	public AudioClip match3Clip;
	public AudioClip[] scMatchClips;
	public AudioClip[] randomClips;
	public AudioClip[] loseWinClips;
	public AudioClip vsClip;

	SoundStates soundState = SoundStates.soundAndMusic;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// The cast does no range check; for example, 3 selects soundAndMusic.
	/// </summary>
	public void SetSoundState(int state){
		soundState = (SoundStates)state;
		PlayerPrefs.SetInt ("SoundState", soundState == SoundStates.muted ? 0 : state);
	}

	public void PlayUIBackForward(int i){
		PlayClip (effectsSource, uiBackForwardClips [i]);
	}

	public void PlayTowerSpawn(){
		PlayClip (effectsSource, towerSpawnClip);
	}

	public void PlayPickup(){
		PlayClip (effectsSource, pickupClip);
	}

	public void PlayCubePop(){
		PlayClip (effectsSource, cubePopClip);
	}

	public void PlayMatch2(){
		PlayClip (effectsSource, match2Clip);
	}

	public void PlayMatch3(){
		PlayClip (effectsSource, match3Clip);
	}

	public void PlaySCmatch(int i){
		PlayClip (effectsSource, scMatchClips [i]);
	}

	public void PlayRandom(int i){
		PlayClip (randomCubeSource, randomClips [i]);
	}

	public void PlayLoseWin(int i){
		PlayClip (effectsSource, loseWinClips [i]);
	}

	public void PlayVS(){
		PlayClip (effectsSource, vsClip);
	}

	void PlayClip(AudioSource source, AudioClip clip){
		//sound effects play only in the states that have sound
		if (soundState != SoundStates.soundOnly && soundState != SoundStates.soundAndMusic)
			return;

		// Setting the clip and calling Play restarts the source, so a new effect cuts off the one
		// before it on the same source. The random clips have their own source, so other effects
		// do not cut them off.
		source.clip = clip;
		source.Play ();
	}
}
