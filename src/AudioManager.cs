using UnityEngine;

public enum Effects { PLACE_BETS, NO_MORE_BET, WIN, COIN_ANIMATION, RED, BLACK, GREEN, BUTTON_STW, AFTER_SPIN_STW }

public enum Music { BUTTON, CHIPS, UNDO }

/// <summary>
/// Plays the game's sound effects, button sounds and number calls; holds the wheel spin clips.
/// </summary>
public class AudioManager : MonoBehaviour {
	private static AudioManager audioManager;
	public static AudioManager Instance {
		get {
			if (audioManager == null) {
				audioManager = FindObjectOfType<AudioManager>();
			}
			return audioManager;
		}
	}

	public AudioSource effectsSource;
	public AudioSource musicSource;
	public AudioClip[] effectClips; // indexed by Effects
	public AudioClip[] musicClips; // indexed by Music
	public AudioClip[] numberClips; // indexed by the drawn number
	public AudioClip wheelR;
	public AudioClip wheelSpinClipJJ;
	public AudioClip wheelSpinClipSTW2;
	private bool soundOn = true;

	public void PlayEffects(Effects effect) {
		Play(effectsSource, effectClips, (int)effect);
	}

	public void PlayMusic(Music music) {
		Play(musicSource, musicClips, (int)music);
	}

	public void PlayNumberSounds(int number) {
		Play(effectsSource, numberClips, number);
	}

	// Header passes the new sound state: false after its mute button silenced the sources.
	public void Mute(bool on) {
		soundOn = on;
	}

	void Play(AudioSource source, AudioClip[] clips, int index) {
		if (!soundOn || source == null || clips == null || index < 0 || index >= clips.Length) return;
		source.clip = clips[index];
		source.Play();
	}
}
