using UnityEngine;

public class SoundManager : MonoBehaviour {

	void Start () {
        // A missing key defaults to 1, so sound stays on unless "SFX On" is 0.
        bool mute= PlayerPrefs.GetInt("SFX On", 1) == 0;

        AudioSource[] tracks = this.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource track in tracks) {
            track.mute = mute;
        }
    }
}
