/*
 * Waits for the first or second gamepad to press and release its confirm button, then loads the
 * transition scene. Escape returns to the menu. The confirm button depends on the controller name:
 * names containing "Microsoft" or "Windows" use button 0, and names containing "Sony" use button
 * 1. The controller list is read again every frame, so a pad plugged in later is picked up.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour {
    public Text txtController;
    void Start () {
	    string[] controllers= Input.GetJoystickNames();

        // Only the first controller decides whether the prompt switches to the Sony wording.
        // Otherwise the label keeps the text set in the scene.
        if (controllers.Length > 0 && controllers[0].IndexOf("Sony") != -1) {
            txtController.text= "Press \"X\" to Continue";
        }
	}

	void Update () {
        string[] controllers= Input.GetJoystickNames();
        if (controllers.Length > 0) {
            Debug.Log(controllers[0]);
            if(controllers[0].IndexOf("Microsoft") != -1 || controllers[0].IndexOf("Windows") != -1) {
                // The click plays on press and the scene loads on release. The press gives
                // feedback before the scene change happens.
                if (Input.GetKeyDown(KeyCode.Joystick1Button0)) {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button0)) {
                    Continue();
                }
            }
            else if (controllers[0].IndexOf("Sony") != -1) {
                if (Input.GetKeyDown(KeyCode.Joystick1Button1)) {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button1)) {
                    Continue();
                }
            }
        }

        // Same checks for the second controller, using the Joystick2 key codes so each pad answers
        // only to its own button.
        if (controllers.Length > 1) {
            Debug.Log(controllers[1]);
            if (controllers[1].IndexOf("Microsoft") != -1 || controllers[1].IndexOf("Windows") != -1) {
                if (Input.GetKeyDown(KeyCode.Joystick2Button0)) {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button0)) {
                    Continue();
                }
            }
            else if (controllers[1].IndexOf("Sony") != -1) {
                if (Input.GetKeyDown(KeyCode.Joystick2Button1)) {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button1)) {
                    Continue();
                }
            }
        }
        if (Input.GetKeyUp("escape")) {
            SceneManager.LoadScene("menu");
        }
    }
        
    void PlayClickSound() {
        // A missing "SFX On" key counts as on, the same default SoundManager uses.
        if(PlayerPrefs.GetInt("SFX On", 1)==1) {
            AudioSource sound= this.GetComponent<AudioSource>();
            sound.Play();
        }
    }

    void Continue() {
        SceneManager.LoadScene("transition");
    }
}
