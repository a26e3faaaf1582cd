/*
 * Plays a splash video with the cursor hidden, and loads the menu scene when the video ends or
 * Escape is released. Holding left Control, left Shift and D together toggles the static demoMode
 * flag. The toggle also saves the flag under "Demo Mode" and updates the warning text.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SplashManager : MonoBehaviour {
    public static bool demoMode = false;

    public Text warningText;

    bool changingDemoMode = false;

	void Start () {
        Cursor.visible = false;

        VideoPlayer vid = this.GetComponent<VideoPlayer>();
        vid.loopPointReached += EndReached;

        // A missing key counts as 1, so demo mode starts on. When it is off, the warning label is
        // cleared.
        if (PlayerPrefs.GetInt("Demo Mode", 1)== 1) {
            demoMode= true;
        }
        else {
            warningText.text = string.Empty;
        }
    }

	void Update () {
        if (Input.GetKeyUp("escape")) {
            SceneManager.LoadScene("menu");
        }

        if (!changingDemoMode && 
                (Input.GetKey(KeyCode.LeftControl) && 
                 Input.GetKey(KeyCode.LeftShift) && 
                 Input.GetKey(KeyCode.D))) 
        {
            // This latch makes a held key combination flip the mode only once. It is cleared once
            // any of the three keys is released.
            changingDemoMode = true;
            demoMode = !demoMode;

            if (demoMode) {
                warningText.text = "Running in Demo Mode";
                PlayerPrefs.SetInt("Demo Mode", 1);
            }
            else {
                warningText.text = string.Empty;
                PlayerPrefs.SetInt("Demo Mode", 0);
            }
        }
        else if (changingDemoMode) {
            //allow demo mode to be change again after the user releases any of the keys
            if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.D)) {
                changingDemoMode = false;
            }
        }
    }

    void EndReached(VideoPlayer vp) {
        SceneManager.LoadScene("menu");
    }
}
