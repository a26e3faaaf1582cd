/*
 * Adds the stored "Winner" to persistent blue and red win counts, then writes the result to three
 * child Text components. With a one-battle setting it goes straight to the match result. Otherwise
 * it shows the tally. After 4 seconds it starts another battle, or after 3 seconds it shows the
 * match result once the battle count is reached. DisplayMatch names the side with more wins and
 * returns to the menu 3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class WinSceneManager : MonoBehaviour {
    public GameObject m_background;

    public Sprite m_backgroundSprite1;
    public Sprite m_backgroundSprite2;

    void Update() {
        if (Input.GetKeyUp("escape")) {
            SceneManager.LoadScene("menu");
        }
    }

    void LoadMainMenu() {
        SceneManager.LoadScene("menu");
    }

    void StartGame() {
        SceneManager.LoadScene("transition");
    }

    void Start() {
        m_background.GetComponent<Image>().sprite = m_backgroundSprite1;

        // Three battles are assumed when the setting was never saved.
        int numMatches= PlayerPrefs.GetInt("Number Battles", 3);

        // The texts array needs at least three elements. Indexes 0 to 2 follow the order
        // GetComponentsInChildren returns.
        Text[] texts= this.gameObject.GetComponentsInChildren<Text>();
        string winner= PlayerPrefs.GetString("Winner");
        int blueWins= PlayerPrefs.GetInt("blue wins",0);
        int redWins= PlayerPrefs.GetInt("red wins",0);

        // A winner other than "Blue" or "Red" adds no win and is shown unchanged.
        if(winner == "Blue") {
            ++blueWins;
            winner= "B\u200Al\u200Au\u200Ae\u200A";
        }
        else if(winner=="Red") {
            ++redWins;
            winner= "R\u200Ae\u200Ad\u200A";
        }

        PlayerPrefs.SetInt("blue wins", blueWins);
        PlayerPrefs.SetInt("red wins", redWins);
        // The counts are saved before any scene change, so the next win scene reads the updated
        // totals.
        PlayerPrefs.Save();

        if(numMatches==1) {
            DisplayMatch();
            return;
        }

        texts[0].text= winner + "  \u200Aw\u200Ai\u200An\u200As";
        texts[1].text= string.Empty;
        texts[2].text= "B\u200Al\u200Au\u200Ae\u200A" + "  " + blueWins + "  \u200A   R\u200Ae\u200Ad\u200A" + "  " + redWins;

        // With three battles, counts of 1 and 0 give 1 < 3, so another battle starts. At 2 and 1
        // the total reaches 3 and the match ends.
        if (redWins + blueWins < numMatches) {
            Invoke("StartGame", 4.0f);
        }
        else {
            Invoke("DisplayMatch", 3.0f);
        }
    }

    void DisplayMatch() {
        m_background.GetComponent<Image>().sprite = m_backgroundSprite2;

        int blueWins = PlayerPrefs.GetInt("blue wins", 0);
        int redWins = PlayerPrefs.GetInt("red wins", 0);

        // A tie goes to red, because only a strict blue lead names blue.
        if (blueWins > redWins) {
            Text[] texts= this.gameObject.GetComponentsInChildren<Text>();
            texts[0].text= "B\u200Al\u200Au\u200Ae\u200A \u200Aw\u200Ai\u200An\u200As";
            texts[1].text= "t\u200Ah\u200Ae\u200A m\u200Aa\u200At\u200Ac\u200Ah";
            texts[2].text= string.Empty;
        }
        else {
            Text[] texts= this.gameObject.GetComponentsInChildren<Text>();
            texts[0].text= "R\u200Ae\u200Ad\u200A \u200Aw\u200Ai\u200An\u200As";
            texts[1].text= "t\u200Ah\u200Ae\u200A m\u200Aa\u200At\u200Ac\u200Ah";
            texts[2].text= string.Empty;
        }

        Invoke("LoadMainMenu", 3.0f);
    }
}
