using UnityEngine;

public class SoundManager : MonoBehaviour {

	void Start () {
        // A missing key defaults to 1, so sound stays on unless "Sound FX" is 0.
        bool m_mute= PlayerPrefs.GetInt("Sound FX", 1) == 0;

        AudioSource[] tracks = this.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource track in tracks) {
            track.mute = m_mute;
        }
    }
}
