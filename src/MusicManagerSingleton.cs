using UnityEngine;

public class MusicManagerSingleton : MonoBehaviour 
{
	/// <summary>
	/// Unity keeps this component's GameObject alive through scene loads.
	/// </summary>
	void Start () 
	{
		// this makes the object with the audio loop through all the scenes
		DontDestroyOnLoad(this.gameObject.GetComponent<AudioSource>());
	}

    void Awake()
    {
    }
}
