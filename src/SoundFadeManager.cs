using UnityEngine;
using System.Collections;

public class SoundFadeManager : MonoBehaviour {

	public static SoundFadeManager Instance;

	public AudioSource inGameMusic;

	public AudioSource menuLoop;

	void Awake(){

		Instance = this;
	}

	/// <summary>
	/// Fades the given music in (or out) over the seconds and the other one the opposite way; the
	/// one fading out stops at the end. Unscaled time, so it runs while the game is paused.
	/// </summary>
	public void Fade(AudioSource music, float seconds, bool fadeIn){

		AudioSource other = (music == inGameMusic) ? menuLoop : inGameMusic;

		// A newer fade replaces a running one, which would otherwise stop the music at its end.
		StopAllCoroutines();

		StartCoroutine(FadeMusic(fadeIn ? music : other, fadeIn ? other : music, seconds));
	}

	IEnumerator FadeMusic(AudioSource fadingIn, AudioSource fadingOut, float seconds){

		float i = 0.0f;
		float rate = 1.0f/seconds;
		float startVolume = fadingOut.volume;

		if (!fadingIn.isPlaying) {

			fadingIn.volume = 0;
			fadingIn.Play();
		}

		float startInVolume = fadingIn.volume;

		while (i < 1.0f) {

			i += rate * Time.unscaledDeltaTime;
			fadingIn.volume = Mathf.Lerp(startInVolume, 1, i);
			fadingOut.volume = Mathf.Lerp(startVolume, 0, i);
			yield return 0;
		}

		fadingOut.Stop();
	}

	public void Mute(){

		SetMute(true);
	}

	public void UnMute(){

		SetMute(false);
	}

	void SetMute(bool isMute){

		inGameMusic.mute = isMute;

		menuLoop.mute = isMute;

		DataManager.Instance.gameData.IsMute = isMute;

		DataManager.Instance.WriteData();
	}
}
