/*
 * Plays one full-screen splash movie, chosen by the first true flag in a fixed order, then loads
 * the MainMenu scene. Any input cancels the movie.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SplashVideo : MonoBehaviour {
	public bool vitalSplash,pelderixSplash,titanSplash,whiplashSplash,bribeVelSplash;
	// Use this for initialization
	void Start () {
		if(vitalSplash)
		{
			Handheld.PlayFullScreenMovie ("Vital.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput); 
		}
		else if(pelderixSplash)
		{
			Handheld.PlayFullScreenMovie ("PELDERIX.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput); 
		}
		
		else if(titanSplash)
		{
			Handheld.PlayFullScreenMovie ("Titan.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput); 
		}

		else if(whiplashSplash)
		{
			Handheld.PlayFullScreenMovie ("Whiplash.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput); 
		}
		else if(bribeVelSplash)
		{
			Handheld.PlayFullScreenMovie ("BRAVAREN.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput); 
		}
		// Handheld.PlayFullScreenMovie pauses Unity during playback, so this load runs after the
		// movie ends; with no flag set, it runs at once.
		SceneManager.LoadScene("MainMenu");
	}
}
