/*
 * Checks every frame and destroys its own object once its AudioSource has stopped playing.
 */
using UnityEngine;

[System.Serializable]
public class SoundDestroyer : MonoBehaviour {

	
	public virtual void Update () {
		var audioSource = (AudioSource)this.GetComponent(typeof(AudioSource));
		if (!audioSource.isPlaying)
			Object.Destroy(this.gameObject);
	
	}
}
