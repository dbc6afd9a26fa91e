/*
 * Acts as a persistent audio manager that routes every sound through child AudioSources picked by
 * child index. Child 0 plays music, child 2 button clicks, child 3 level fail or complete sounds,
 * and child 4 other effects. Awake loads saved volumes, with defaults of 0.8 for effects and 0.4
 * for music, and the slider handlers write changes back. Only the music slider controls child 0,
 * while the effects slider sets children 2, 3 and 4 together.
 */
using UnityEngine;
using UnityEngine.UI;



public class SoundManager_Script  : MonoBehaviour {


	//// for pause game sound controls
	public Slider volumeSilder;
	public Slider musicSilder;

	public AudioClip mmSound;
	public AudioClip gpSound;
	public AudioClip buttonClick;
	public AudioClip enemyDeath;
	public AudioClip levelFail;
	public AudioClip levelComplete;
	public static SoundManager_Script _instance;

	void Awake(){
		if (_instance == null) {
			_instance = this;
		} else if (_instance != this) {
			// Unlike the usual pattern, the newest instance wins: the earlier object is destroyed
			// and replaced.
			Destroy (_instance.gameObject);
			_instance = this;
		}
		
		DontDestroyOnLoad (gameObject);
		
		// Both sliders must be assigned before Awake, because the setters write to them.
		set_AudioListinerVolume(PlayerPrefs.GetFloat(MyGameConstants.fxVolume,0.8f));
		set_AudioListinerMusic(PlayerPrefs.GetFloat(MyGameConstants.musicVolume,0.4f));
	}



	//changing volume
	public void changeVolume()
	{
		PlayerPrefs.SetFloat(MyGameConstants.fxVolume,volumeSilder.value);
		transform.GetChild(2).GetComponent<AudioSource>().volume=volumeSilder.value;
		transform.GetChild(4).GetComponent<AudioSource>().volume=volumeSilder.value;
		transform.GetChild(3).GetComponent<AudioSource>().volume=volumeSilder.value;
	}
	public void changeMusic_Vol()
	{
		transform.GetChild(0).GetComponent<AudioSource>().volume = musicSilder.value;
		PlayerPrefs.SetFloat(MyGameConstants.musicVolume,musicSilder.value);
	}
	public void set_AudioListinerVolume(float volume)
	{
		volumeSilder.value = volume;
		transform.GetChild(2).GetComponent<AudioSource>().volume=volumeSilder.value;
		transform.GetChild(3).GetComponent<AudioSource>().volume=volumeSilder.value;
		transform.GetChild(4).GetComponent<AudioSource>().volume=volume;
	}
	public void set_AudioListinerMusic(float volume)
	{
		transform.GetChild(0).GetComponent<AudioSource>().volume = volume;
		musicSilder.value = volume;
	}
	public void playMusic_Sound(AudioClip clip)
	{
		// Assigning a clip and calling Play restarts music from the beginning.
		transform.GetChild (0).GetComponent<AudioSource> ().clip = clip;
		transform.GetChild (0).GetComponent<AudioSource> ().Play ();
	}
	public void gp_Sound_Stop()
	{
		transform.GetChild (0).GetComponent<AudioSource> ().Stop();
	}
	/// <summary>
	/// AudioSource.Stop resets playback, so this plays the music again from the start rather than
	/// from where it stopped.
	/// </summary>
	public void gp_Sound_Resume()
	{
		transform.GetChild (0).GetComponent<AudioSource> ().Play ();
	}
	public void buttonClickSound()
	{
		// All clicks share one source, so a new click cuts off one still playing.
		transform.GetChild (2).GetComponent<AudioSource> ().clip = buttonClick;
		transform.GetChild (2).GetComponent<AudioSource> ().Play ();
	}
	public void levelFail_Or_CompleteSound(AudioClip clip)
	{
		transform.GetChild (3).GetComponent<AudioSource> ().clip = clip;
		transform.GetChild (3).GetComponent<AudioSource> ().Play ();
	}
	public void Stop_levelFail_Or_CompleteSound()
	{
		transform.GetChild (3).GetComponent<AudioSource> ().Stop();
	}	
	public void PlayFX(AudioClip clip)
	{
		transform.GetChild (4).GetComponent<AudioSource> ().clip = clip;
		transform.GetChild (4).GetComponent<AudioSource> ().Play ();
	}	

	public void PlayFX_Death()
	{
		// Shares child 4 with PlayFX, so a death sound interrupts any effect already playing.
		transform.GetChild (4).GetComponent<AudioSource> ().clip = enemyDeath;
		transform.GetChild (4).GetComponent<AudioSource> ().Play ();
	}

}
