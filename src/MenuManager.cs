/*
 * Runs a gamepad-driven main menu with four entries (play, help, settings, credits), a
 * battle-count submenu under play, and a three-row settings submenu. Start restores saved
 * preferences, resets statics on other classes, and schedules MenuChange every 0.1 s. MenuChange
 * reads both players' stick axes to move the highlight. Update reads the confirm button of the
 * first two controllers and calls MenuClick when it is released. The flags m_bPlaySubMenu and
 * m_bSettingsSubMenu decide whether input acts on the main list or on a submenu. Choices persist
 * through PlayerPrefs, and a confirmed choice loads a scene after a 0.15 s delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour 
{

	public GameObject m_playBtn;			// The PLAY sprite
	public GameObject m_helpBtn;			// The HELP sprite
	public GameObject m_settingsBtn;		// The SETTINGS sprite
	public GameObject m_creditsBtn;			// The CREDITS sprite
	public Sprite m_playSprite;			// Normal play sprite
	public Sprite m_playSelSprite;			// Selected play sprite
	public Sprite m_playHiSprite;				// High play sprite
	public Sprite m_helpSprite;			// Normal help sprite
	public Sprite m_helpHiSprite;				// High help sprite
	public Sprite m_settingsSprite;		// Normal settings sprite
	public Sprite m_settingsSelSprite;		// Selected settings sprite
	public Sprite m_settingsHiSprite;			// High settings sprite
	public Sprite m_creditsSprite;			// Normal credits sprite
	public Sprite m_creditsHiSprite;			// High credits sprite
	/// <summary>
	/// Each battle count has three sprites. The plain one is used for counts not chosen. "sel"
	/// marks the chosen count while the player is outside the play submenu. "hi" marks it while the
	/// player is inside the submenu, as chosen in UpdatePlaySubMenu.
	/// </summary>
	public Sprite m_oneBattleSprite;
	public Sprite m_selOneBattleSprite;
	public Sprite m_hiOneBattleSprite;
	public Sprite m_threeBattleSprite;
	public Sprite m_selThreeBattleSprite;
	public Sprite m_hiThreeBattleSprite;
	public Sprite m_fiveBattleSprite;
	public Sprite m_selFiveBattleSprite;
	public Sprite m_hiFiveBattleSprite;
	/// <summary>
	/// Plain and highlighted sprites for the three settings rows; the highlighted one marks the row
	/// at m_iSettingSubSel.
	/// </summary>
	public Sprite m_musicSprite;
	public Sprite m_musicHiSprite;
	public Sprite m_sfxSprite;
	public Sprite m_sfxHiSprite;
	public Sprite m_swapSprite;
	public Sprite m_swapHiSprite;

	/// <summary>
	/// UpdatePlaySubMenu takes the first three SpriteRenderers found under this object to be the 1,
	/// 3 and 5 battle options, in that order. Reordering the hierarchy changes which option each
	/// sprite lands on.
	/// </summary>
	public GameObject m_playOptions;
	public GameObject m_helpSubMenu;
	public GameObject m_creditsSubMenu;
	/// <summary>
	/// UpdateSettingsSubMenu uses children 0, 1 and 2 as the music, sfx and swap rows, so their
	/// order in the hierarchy matters.
	/// </summary>
	public GameObject m_settingsSubMenu;
	/// <summary>
	/// Each of these must carry a RadioButton; MenuClick switches the one matching the selected
	/// settings row.
	/// </summary>
	public GameObject m_musicRB;
	public GameObject m_sfxRB;
	public GameObject m_swapRB;
	/// <summary>
	/// Index 0 is played on navigation and index 1 on confirm, so this object needs at least two
	/// AudioSources.
	/// </summary>
	private AudioSource[] m_clickSoundArray;

	public Text m_warningText;

    /// <summary>
    /// The declaration order is the vertical order on screen. MenuChange steps through it with ++
    /// and -- and wraps between PLAY_MENU and CREDITS_MENU, so CREDITS_MENU must stay last.
    /// </summary>
    private enum Menu
    {
        PLAY_MENU,
		HELP_MENU,
		SETTINGS_MENU,
		CREDITS_MENU
	};
    
	// Use this for initialization
	void Start () 
	{
		// The sticks are polled ten times a second rather than every frame. Together with the
		// ready flags, each push moves the selection one step.
		this.InvokeRepeating ("MenuChange", 0.1f, 0.1f); 
		m_clickSoundArray = this.gameObject.GetComponents<AudioSource>();
		// Win counts are zeroed every time the menu loads, so each visit to the menu starts a
		// fresh match series.
		PlayerPrefs.SetInt ("blue wins", 0);
		PlayerPrefs.SetInt ("red wins", 0);
        PlayerController.bFirstInvisibility = true;
        PlayerController.bTutorialRunning = false;

        PowerupManager.bDisplayBulletTooltip = true;
        PowerupManager.bDisplayForkTooltip = true;
        PowerupManager.bDisplayCloakTooltip = true;
        PowerupManager.bDisplayZleepTooltip = true;

        PowerupManager.idleTime = 0.0f;

        // Falls back to 3 battles when no count has been saved yet.
        m_numBattles = PlayerPrefs.GetInt("Number Battles", 3);

        // Demo mode fixes the count at 3 and dims the 1 and 5 options by matching their current
        // sprites. This must run before the UpdatePlaySubMenu call at the end of Start, while the
        // children still show the plain sprites.
        if (SplashManager.demoMode)
        {
            m_numBattles = 3;
            SpriteRenderer[] selrends = m_playOptions.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer selrend in selrends)
            {
                if (selrend.sprite == m_oneBattleSprite || selrend.sprite == m_fiveBattleSprite)
                {
                    selrend.color = new Color(1.0f, 1.0f, 1.0f, 0.35f);
                }
            }
        }

        // An active object named MusicManager must exist when the scene starts, since the branches
        // below and MenuClick use it without a null check.
        m_musicManager = GameObject.Find("MusicManager");
        // Music defaults to off (0) and SFX to on (1). The radio buttons are only touched when a
        // setting is off.
        if ( PlayerPrefs.GetInt("Sound On", 0) == 0 )
        {
             m_musicManager.SetActive(false);
             m_musicRB.GetComponent<RadioButton>().SetToOff();
        }
        if (PlayerPrefs.GetInt("SFX On", 1) == 0)
        {
            m_sfxRB.GetComponent<RadioButton>().SetToOff();
            m_bPlaySfx = false;
        }
        // A stored 1 shows the swap button as off, so its on state stands for 0. MenuClick flips
        // the stored value on every switch whichever way the button goes.
        if (PlayerPrefs.GetInt("JoystickSwap", 0) == 1)
        {
            m_swapRB.GetComponent<RadioButton>().SetToOff();
        }

        // Shows the stored count with its "sel" sprite and hides the settings panel until the
        // settings entry is highlighted.
        UpdatePlaySubMenu(false);
        m_settingsSubMenu.SetActive(false);
	}
	
	void Update () 
	{
        // The hint text is rebuilt every frame. The A/X choice reads bXBoxController from the
        // previous frame, before the checks below update it.
        string[] JoystickNames = Input.GetJoystickNames();

        if ( JoystickNames.Length == 0)
        {
            m_warningText.text = "Please connect two game controllers to play this game.";
        }
        else if (JoystickNames.Length == 1)
        {
            m_warningText.text = "Please connect one more game controller to play this game.";
        }
        else if ( SplashManager.demoMode && m_menuSelected == Menu.PLAY_MENU ) 
        {
            if (bXBoxController)
            {
                m_warningText.text = "Press \"A\" to select";
            }
            else
            {
                m_warningText.text = "Press \"X\" to select";
            }
        }
        else
        {
            m_warningText.text = " ";
        }

        // The controller family is taken from a substring of its name. Microsoft or Windows pads
        // confirm with button 0 and Sony pads with button 1; any other name is ignored. The press
        // plays the click and the release runs MenuClick.
        if (JoystickNames.Length > 0)
        {
            Debug.Log(JoystickNames[0]);

            if ( JoystickNames[0].IndexOf("Microsoft") != -1 || JoystickNames[0].IndexOf("Windows") != -1)
            {
                bXBoxController = true;
                // No click on press inside the settings submenu, because MenuClick plays its own
                // click there, and only when the switch succeeds.
                if (Input.GetKeyDown(KeyCode.Joystick1Button0) && !m_bSettingsSubMenu)
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button0))
                {
                    MenuClick();
                }
            }
            else if (JoystickNames[0].IndexOf("Sony") != -1)
            {
                bXBoxController = false;
                if (Input.GetKeyDown(KeyCode.Joystick1Button1) && !m_bSettingsSubMenu)
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button1))
                {
                    MenuClick();
                }
            }
        }
        // Same handling for the second controller. When both are recognised, bXBoxController ends
        // up describing this one.
        if (JoystickNames.Length > 1)
        {
            if (JoystickNames[1].IndexOf("Microsoft") != -1 || JoystickNames[1].IndexOf("Windows") != -1)
            {
                bXBoxController = true;
                if (Input.GetKeyDown(KeyCode.Joystick2Button0) && !m_bSettingsSubMenu)
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button0))
                {
                    MenuClick();
                }
            }
            else if (JoystickNames[1].IndexOf("Sony") != -1)
            {
                bXBoxController = false;
                if (Input.GetKeyDown(KeyCode.Joystick2Button1) && !m_bSettingsSubMenu)
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button1))
                {
                    MenuClick();
                }
            }
        }

        if (Input.GetKeyUp("escape"))
        {
            Application.Quit();
        }
	}

	void MenuChange()
	{
			// Each axis must pass ±0.35 to act and return inside ±0.2 before it can act again. For
			// example, a stick held at -0.8 moves the selection once. It stays locked while it
			// reads -0.8 or -0.3. It re-arms once it reads 0.1.
			float fP1Vert = Input.GetAxis ("GP1 Vertical");
			float fP2Vert = Input.GetAxis ("GP2 Vertical");
			float fP1Hor = Input.GetAxis ("GP1 Horizontal");
			float fP2Hor = Input.GetAxis ("GP2 Horizontal");

			// Negative vertical means down. The else-if chain lets vertical input win over
			// horizontal, so at most one action happens per tick.
			if ( (fP1Vert < -0.35f && m_bP1VMenuChangeReady) || (fP2Vert < -0.35f && m_bP2VMenuChangeReady) )	// Joystick moves down
			{
				PlayHorizontalSound();
				if ( m_bPlaySubMenu )
				{
				    if (!SplashManager.demoMode)
				    {
				        // battle 3 --> 5 or battle 5 --> 1
					    m_numBattles = m_numBattles + 2;
					    if (m_numBattles > 5)
					    {
						    m_numBattles = 1;
					    }
					    UpdatePlaySubMenu();
				    }
				}
                else if (m_bSettingsSubMenu)
                {
                    UpdateSettingsSubMenu(true);
                }
				else
				{
					// Enum arithmetic. Moving down from CREDITS_MENU wraps to PLAY_MENU, and
					// moving up from PLAY_MENU wraps to CREDITS_MENU.
					m_menuSelected++;
					if ( m_menuSelected > Menu.CREDITS_MENU )
					{
						m_menuSelected = Menu.PLAY_MENU;
					}
					UpdateMainMenu();
				}
			}
			else if ( (fP1Vert > 0.35f && m_bP1VMenuChangeReady) || (fP2Vert > 0.35f && m_bP2VMenuChangeReady) )	// Joystick moves up
			{
				PlayHorizontalSound();
				if ( m_bPlaySubMenu )
				{
                    if (!SplashManager.demoMode)
                    {
                        // battle 5 --> 3 or battle 1 --> 5
                        m_numBattles = m_numBattles - 2;
                        if (m_numBattles < 1)
                        {
                            m_numBattles = 5;
                        }
                        UpdatePlaySubMenu();
                    }
				}
                else if (m_bSettingsSubMenu)
                {
                    UpdateSettingsSubMenu(false);
                }
				else
				{
					m_menuSelected--;
					if ( m_menuSelected < Menu.PLAY_MENU)
					{
						m_menuSelected = Menu.CREDITS_MENU;
					}
					UpdateMainMenu();
				}
			}
			else if ( (fP1Hor > 0.35f && m_bP1HMenuChangeReady) || (fP2Hor > 0.35f && m_bP2HMenuChangeReady) )
			{
                // Pushing right enters a submenu only from play or settings; help and credits
                // ignore it. Entering settings always starts on the music row.
                if (m_menuSelected == Menu.PLAY_MENU && !m_bPlaySubMenu)
				{
					PlayHorizontalSound();
					m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playSelSprite;
					m_bPlaySubMenu = true;
					UpdatePlaySubMenu();
				}
                else if (m_menuSelected == Menu.SETTINGS_MENU && !m_bSettingsSubMenu )
                {
                    PlayHorizontalSound();
                    m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsSelSprite;
                    m_settingsSubMenu.GetComponentsInChildren<SpriteRenderer>()[0].sprite = m_musicHiSprite;
                    m_iSettingSubSel = 0;
                    m_bSettingsSubMenu = true;
                }
				
			}
			else if ( (fP1Hor < -0.35f && m_bP1HMenuChangeReady) || (fP2Hor < -0.35f && m_bP2HMenuChangeReady) )
			{

                // Pushing left leaves the submenu. It also runs when no submenu is open, which
                // just re-applies the same sprites.
                if (m_menuSelected == Menu.PLAY_MENU)
                {
					PlayHorizontalSound();
                    m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playHiSprite;
                    m_bPlaySubMenu = false;
                    UpdatePlaySubMenu(false);
                }
                else if (m_menuSelected == Menu.SETTINGS_MENU)
                {
                    PlayHorizontalSound();
                    m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsHiSprite;
                    // These rows are found by name, so active objects named exactly music, sfx and
                    // swap must exist in the scene.
                    GameObject.Find("music").GetComponent<SpriteRenderer>().sprite = m_musicSprite;
                    GameObject.Find("sfx").GetComponent<SpriteRenderer>().sprite = m_sfxSprite;
                    GameObject.Find("swap").GetComponent<SpriteRenderer>().sprite = m_swapSprite;
                    m_bSettingsSubMenu = false;
                }
				
			}

			// The ready flags are updated after the actions above. So this tick's action was gated
			// by the previous tick's stick position.
			if (fP1Hor > -0.2 && fP1Hor < 0.2) 
			{
				m_bP1HMenuChangeReady = true;
			}
			else 
			{
				m_bP1HMenuChangeReady = false;
			}

			if (fP2Hor > -0.2 && fP2Hor < 0.2) 
			{
				m_bP2HMenuChangeReady = true;
			}
			else 
			{
				m_bP2HMenuChangeReady = false;
			}

			if (fP1Vert > -0.2 && fP1Vert < 0.2) 
			{
				m_bP1VMenuChangeReady = true;
			}
			else 
			{
				m_bP1VMenuChangeReady = false;
			}
			
			if (fP2Vert > -0.2 && fP2Vert < 0.2) 
			{
				m_bP2VMenuChangeReady = true;
			}
			else 
			{
				m_bP2VMenuChangeReady = false;
			}
	}
    /// <summary>
    /// Each branch gives the selected entry its highlighted sprite and the others their plain ones.
    /// It shows only the matching panel and swaps the background, which needs an Image component.
    /// </summary>
    void UpdateMainMenu()
    {
        if (m_menuSelected == Menu.HELP_MENU)
        {
            m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playSprite;
            m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsSprite;
            m_helpBtn.GetComponent<SpriteRenderer>().sprite = m_helpHiSprite;
            m_creditsBtn.GetComponent<SpriteRenderer>().sprite = m_creditsSprite;

            m_playOptions.SetActive(false);
            m_helpSubMenu.SetActive(true);
            m_creditsSubMenu.SetActive(false);
            m_settingsSubMenu.SetActive(false);

            m_background.GetComponent<Image>().sprite = m_helpBackground;
        }
        else if (m_menuSelected == Menu.SETTINGS_MENU )
        {
            m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsHiSprite;
            m_helpBtn.GetComponent<SpriteRenderer>().sprite = m_helpSprite;
            m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playSprite;
            m_creditsBtn.GetComponent<SpriteRenderer>().sprite = m_creditsSprite;

            m_playOptions.SetActive(false);
            m_helpSubMenu.SetActive(false);
            m_creditsSubMenu.SetActive(false);
            m_settingsSubMenu.SetActive(true);

            m_background.GetComponent<Image>().sprite = m_settingsBackground;
        }
        else if (m_menuSelected == Menu.PLAY_MENU)
        {
            m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsSprite;
            m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playHiSprite;
            m_helpBtn.GetComponent<SpriteRenderer>().sprite = m_helpSprite;
            m_creditsBtn.GetComponent<SpriteRenderer>().sprite = m_creditsSprite;

            m_playOptions.SetActive(true);
            m_helpSubMenu.SetActive(false);
            m_creditsSubMenu.SetActive(false);
            m_settingsSubMenu.SetActive(false);

            m_background.GetComponent<Image>().sprite = m_playBackground;
        }
        else if (m_menuSelected == Menu.CREDITS_MENU)
        {
            m_settingsBtn.GetComponent<SpriteRenderer>().sprite = m_settingsSprite;
            m_playBtn.GetComponent<SpriteRenderer>().sprite = m_playSprite;
            m_helpBtn.GetComponent<SpriteRenderer>().sprite = m_helpSprite;
			m_creditsBtn.GetComponent<SpriteRenderer>().sprite = m_creditsHiSprite;

            m_playOptions.SetActive(false);
            m_helpSubMenu.SetActive(false);
            m_creditsSubMenu.SetActive(true);
            m_settingsSubMenu.SetActive(false);

            m_background.GetComponent<Image>().sprite = m_creditsBackground;
		}
    }

    /// <summary>
    /// bHighlightSel chooses the "hi" sprite (inside the submenu) over the "sel" sprite. A count
    /// other than 1, 3 or 5 leaves all three sprites unchanged.
    /// </summary>
    void UpdatePlaySubMenu(bool bHighlightSel = true)
    {
        if (m_numBattles == 1)
        {
            if (bHighlightSel)
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[0].sprite = m_hiOneBattleSprite;
            }
            else
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[0].sprite = m_selOneBattleSprite;
            }
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[1].sprite = m_threeBattleSprite;
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[2].sprite = m_fiveBattleSprite;
        }
        else if (m_numBattles == 3)
        {
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[0].sprite = m_oneBattleSprite;
            if (bHighlightSel)
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[1].sprite = m_hiThreeBattleSprite;
            }
            else
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[1].sprite = m_selThreeBattleSprite;
            }
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[2].sprite = m_fiveBattleSprite;
        }
        else if (m_numBattles == 5)
        {
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[0].sprite = m_oneBattleSprite;
            m_playOptions.GetComponentsInChildren<SpriteRenderer>()[1].sprite = m_threeBattleSprite;
            if (bHighlightSel)
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[2].sprite = m_hiFiveBattleSprite;
            }
            else
            {
                m_playOptions.GetComponentsInChildren<SpriteRenderer>()[2].sprite = m_selFiveBattleSprite;
            }
        }
        // This flushes to disk whatever MenuClick stored just before calling here.
        PlayerPrefs.Save(); 
    }

    void UpdateSettingsSubMenu(bool bDown)
    {
       if (bDown)
       {
           m_iSettingSubSel++;
       }
       else
       {
           m_iSettingSubSel--;
       }
       // The row index wraps within 0..2. Down from row 2 gives 3, which becomes 0. Up from row 0
       // gives -1, which becomes 2.
       if (m_iSettingSubSel < 0)
       {
           m_iSettingSubSel = 2;
       }
       else if(m_iSettingSubSel > 2)
       {
           m_iSettingSubSel = 0;
       }

       if (m_iSettingSubSel == 0)
       {
            m_settingsSubMenu.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = m_musicHiSprite;
            m_settingsSubMenu.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = m_sfxSprite;
            m_settingsSubMenu.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = m_swapSprite;
       }
       else if (m_iSettingSubSel == 1)
       {
            m_settingsSubMenu.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = m_musicSprite;
            m_settingsSubMenu.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = m_sfxHiSprite;
            m_settingsSubMenu.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = m_swapSprite;
       }
       else if (m_iSettingSubSel == 2)
       {
            m_settingsSubMenu.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = m_musicSprite;
            m_settingsSubMenu.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = m_sfxSprite;
            m_settingsSubMenu.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = m_swapHiSprite;
       }
    }

    /// <summary>
    /// From the play submenu this stores the count, shows it highlighted and loads the next scene
    /// after 0.15 s. In the settings submenu it switches the selected row's radio button. From the
    /// main list it defers to SwitchScene2.
    /// </summary>
    private void MenuClick()
    {
        if (m_bPlaySubMenu)
        {
            PlayerPrefs.SetInt("Number Battles", m_numBattles);
            UpdatePlaySubMenu();
            Invoke("SwitchScene2",0.15f);
        }
        else if (m_bSettingsSubMenu )
        {
            GameObject SettingOption;
            if (m_iSettingSubSel == 0)
            {
                SettingOption = m_musicRB;
            }
            else if (m_iSettingSubSel == 1)
            {
                SettingOption = m_sfxRB;
            }
            else
            {
                SettingOption = m_swapRB;
            }

            // Everything below runs only when Switch() returns true. IsOn then gives the new
            // state.
            if ( SettingOption.GetComponent<RadioButton>().Switch() )
            {
                if (SettingOption.GetComponent<RadioButton>().IsOn() )
                {
                    if (m_iSettingSubSel == 0)
                    {
                        PlayerPrefs.SetInt("Sound On", 1);
                        // Music is re-enabled before unmuting, and on the off branch muted before
                        // being disabled, so the AudioSource is reached while the object is
                        // active.
                        m_musicManager.SetActive (true);
                        m_musicManager.GetComponent<AudioSource> ().mute = false;
                    }
                    else if (m_iSettingSubSel == 1)
                    {
                        PlayerPrefs.SetInt("SFX On", 1);
                        m_bPlaySfx = true;
                    }
                    else
                    {
                        // Both the on and off branches toggle the stored swap flag, so each
                        // successful switch flips it once.
                        OnSwapJoysticks();
                    }
                }
                else
                {
                    if ( m_iSettingSubSel == 0 )
                    {
                        PlayerPrefs.SetInt("Sound On", 0);
                        m_musicManager.GetComponent<AudioSource> ().mute = true;
                        m_musicManager.SetActive (false);
                    }
                    else if (m_iSettingSubSel == 1)
                    {
                        PlayerPrefs.SetInt("SFX On", 0);
                        m_bPlaySfx = false;
                    }
                    else
                    {
                        OnSwapJoysticks();
                    }
                }
                PlayClickSound();
                PlayerPrefs.Save();
            }
        }
        else
        {
            // Confirming on the main list without entering a submenu goes straight to
            // SwitchScene2. For play, that starts with the stored battle count.
            Invoke("SwitchScene2", 0.15f);
        }
    }
	/// <summary>
	/// Only play and settings load a scene. Demo mode sends play to the tutorial. Help and credits
	/// do nothing here.
	/// </summary>
	void SwitchScene2()
	{
		if (m_menuSelected == Menu.PLAY_MENU)
		{
            Debug.Log("menu");
            if ( SplashManager.demoMode )
            {
                SceneManager.LoadScene("tutorial");
            }
            else
            {
                SceneManager.LoadScene("transition");
            }
		}
        else if (m_menuSelected == Menu.SETTINGS_MENU)
        {
            SceneManager.LoadScene("settings");
        }
	}

	void PlayClickSound()
	{
        if (m_bPlaySfx)
        {
		    m_clickSoundArray[1].Play();
        }
	}

	void PlayHorizontalSound()
	{
        if (m_bPlaySfx)
        {
		    m_clickSoundArray[0].Play ();
        }
	}

    void OnSwapJoysticks()
    {
        // |x-1| toggles 0 and 1: 0 becomes 1 and 1 becomes 0.
        int iSwapStatus = PlayerPrefs.GetInt("JoystickSwap", 0);
        iSwapStatus = Mathf.Abs(iSwapStatus - 1);
        PlayerPrefs.SetInt("JoystickSwap",iSwapStatus);


        PlayerPrefs.Save();
    }

	/// <summary>
	/// Defaults to PLAY_MENU, the first enum value. Start never calls UpdateMainMenu, so the first
	/// screen shows whatever the scene was built with.
	/// </summary>
	Menu m_menuSelected;
	bool m_bPlaySubMenu;
    bool m_bSettingsSubMenu;
    /// <summary>
    /// The selected settings row: 0 music, 1 sfx, 2 swap.
    /// </summary>
    int m_iSettingSubSel;
    bool m_bPlaySfx = true;
    int m_numBattles;

	/// <summary>
	/// The ready flags start true, so the first push after loading acts at once.
	/// </summary>
	bool m_bP1VMenuChangeReady = true;
	bool m_bP2VMenuChangeReady = true;

	bool m_bP1HMenuChangeReady = true;
	bool m_bP2HMenuChangeReady = true;

    public GameObject m_background;
    public Sprite m_playBackground;
    public Sprite m_helpBackground;
    public Sprite m_settingsBackground;
    public Sprite m_creditsBackground;

    GameObject m_musicManager;

    /// <summary>
    /// Stays true until a Sony controller is seen. It only affects the demo-mode hint text.
    /// </summary>
    bool bXBoxController = true;
}
