/*
 * Plays sounds on throwaway objects. Each playClip call creates an object with an AudioSource and
 * a SoundDestroyer that removes the object when playback ends, and records the source in a static
 * list so that clear can destroy them all at once. The instance play methods pick a clip from
 * sounds by index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundPlayer : MonoBehaviour {
	public List<AudioClip> sounds;
	
	
	public SoundPlayer () {
		this.sounds = new List<AudioClip>();
	}
	
	
	public virtual void play() {
		this.play(0);
	}
	
	
	public virtual void play(int idx) {
		this.play(idx, 1f);
	}

	
	public virtual void play(int idx, float volume) {
		if (!Options.hasSound())
			return;
		// An index past the end of the list, or an empty slot, plays nothing.
		if (idx >= this.sounds.Count)
			return;
		if (this.sounds[idx] == null)
			return;
		SoundPlayer.playClip(this.sounds[idx], volume);
	}		
	
	[System.NonSerialized]
	private static List<AudioSource> currentSounds = new List<AudioSource>();
	
	public static void playClip(AudioClip clip) {
		SoundPlayer.playClip(clip, 1f);
	}
	
	public static void playClip(AudioClip clip, float volume) {
		// No object is created when sound is turned off.
		if (!Options.hasSound())
			return;
		var audioObject = new GameObject("Audio");
		var audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;		
		audioSource.volume = volume;
		audioSource.Play();
		audioObject.AddComponent(typeof(SoundDestroyer));
		currentSounds.Add(audioSource);
	}
	
	public static void clear () {
		foreach (var audioSource in currentSounds) {
			// Sources whose objects were already destroyed test false and are skipped; the list is
			// then emptied either way.
			if (audioSource) {
				Object.Destroy(audioSource.gameObject);
			}
		}
    currentSounds.Clear();
	}
}
