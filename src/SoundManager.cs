using UnityEngine;

[System.Serializable]
public class SoundManager{

    /// <summary>
    /// This creates an empty "Sound" object with an AudioSource and no clip, which its
    /// SoundDestroyer removes at the next frame; the sound argument is not used.
    /// </summary>
    public static void play(string sound){
        GameObject gameObject = new GameObject("Sound");
        gameObject.AddComponent(typeof(AudioSource));
        gameObject.AddComponent(typeof(SoundDestroyer));
    }

}
