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

    static MusicManagerSingleton m_instance;

    void Awake()
    {
        // The newest music object replaces the one kept from an earlier visit, at once, so that
        // GameObject.Find meets only the new one.
        if (m_instance != null)
        {
            DestroyImmediate(m_instance.gameObject);
        }
        m_instance = this;
    }
}
