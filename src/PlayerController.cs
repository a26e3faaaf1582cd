/*
 * Runs one player: it moves the body, takes bullet hits, handles a 3.6 s freeze and a timed
 * invisibility. Invisibility works by swapping which wall layers the player and its bullets
 * collide with in the global Physics2D layer matrix. Layer names are built from the GameObject's
 * name, so a player named X needs "X Layer" and "X Bullet Layer" to exist. Going invisible first
 * calls SetVisibility(true) on the enemy, which ends any cloak the enemy has. In demo mode the
 * first cloak starts a tutorial through the static bTutorialRunning flag. The flag freezes both
 * players and pauses bullets until a controller button is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

    public Color m_colorVisible;
    public Color m_colorInvisible;
 

    public GameObject m_enemy;
    public GameObject m_freezePrefab;
    DrawCircle m_invisibilityCircle;
    SpriteRenderer m_SpriteRenderer;
    Rigidbody2D m_rb2d;
    /// <summary>
    /// Time.timeSinceLevelLoad at which the current cloak began; 0 means visible. It is only ever
    /// set to 0f or to a timestamp, so IsVisible's exact compare holds.
    /// </summary>
    float m_timeSec;
    int m_speed = 3;
    readonly float INVISIBILITY_DURATION = 10f;
    bool m_bFrozen;
    public float m_screenWidth;
    public float m_screenHeight;

    /// <summary>
    /// Static, so both players share them: the tutorial runs once per app session, and while it
    /// runs both players count as frozen.
    /// </summary>
    public static bool bFirstInvisibility = true, bTutorialRunning;
    /// <summary>
    /// Stays true on the player that did not start the tutorial, so that player's EndTutorial
    /// forwards the call to the cloaked enemy.
    /// </summary>
    bool bTutorialVisible = true;

    AudioSource m_sndHit, m_sndSheep;
    HealthManager m_healthMgr;

    public GameObject m_walls;

    public GameObject msgBluePlayer, msgRedPlayer;
    public Text message2;

    #region Alive Frozen Visible
    public bool IsVisible()
    {
        return m_timeSec == 0;
    }
    public bool IsAlive()
    {
        return m_healthMgr.IsAlive();
    }
    public bool IsFrozen()
    {
        return m_bFrozen || bTutorialRunning;
    }
    #endregion
    #region Start Up
    void OnDestroy()
    {
        // The layer ignore settings are global to Physics2D, so they are reset to the visible
        // setup when this player goes away.
        SetVisibility(true);
    }
    void Awake()
    {
        msgRedPlayer.SetActive(false);
        msgBluePlayer.SetActive(false);
        m_rb2d = GetComponent<Rigidbody2D>();
        m_healthMgr = GetComponent<HealthManager>();
        m_invisibilityCircle = GetComponent<DrawCircle>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.color = m_colorVisible;
        // When SFX is off, m_sndHit and m_sndSheep stay null and their play calls are skipped. The
        // component needs at least three AudioSources here, and a fourth for PlayClickSound.
        if (PlayerPrefs.GetInt("SFX On", 1) == 1)
        {
            AudioSource[] sources = GetComponents<AudioSource>();
            m_sndHit = sources[1];
            m_sndSheep = sources[2];
            m_sndSheep.volume = .6f;
        }

        transform.gameObject.layer = LayerMask.NameToLayer((transform.gameObject.name + " Layer"));
        // A visible player starts out passing through invisible walls, and so do its bullets.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Layer")), LayerMask.NameToLayer("Invisible Wall Layer"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Bullet Layer")), LayerMask.NameToLayer("Invisible Wall Layer"));

        // World coordinates of the top-right screen corner.
        Vector3 p = new Vector2(Screen.width, Screen.height);

        p = Camera.main.ScreenToWorldPoint(p);
        m_screenWidth = p.x;
        m_screenHeight = p.y;

        SetVisibility(true);
    }
    #endregion
    #region Update
    void Update()
    {
        if (bTutorialRunning)
        {
            // The cloak timer is not checked during the tutorial; EndTutorial restarts m_timeSec,
            // so the cloak lasts its full duration afterwards.
            CheckForTutorialEnd();
            return;
        }
        // Example: a cloak started at 12 s draws a circle fraction of 0.5 at 17 s (Elapsed 5) and
        // ends at 22 s.
        if (m_timeSec > 0f && (Time.timeSinceLevelLoad - m_timeSec) >= INVISIBILITY_DURATION)
        {
            m_timeSec = 0f;
            SetVisibility(true);
        } else if(m_timeSec >0f)
        {
            float Elapsed = (Time.timeSinceLevelLoad - m_timeSec);
            m_invisibilityCircle.Circle( 1f- Elapsed / INVISIBILITY_DURATION);
        }
    }
    #endregion

    public void Freeze()
    {
        if (m_sndSheep != null)
        {
            m_sndSheep.Play();
        }
        m_bFrozen = true;
        // Spawns a Z child right away and then every 0.9 s. CancelInvoke in Unfreeze stops every
        // repetition of CreateZ, including ones started by earlier calls.
        InvokeRepeating("CreateZ", 0.0f, 0.9f);
        // A freeze while frozen restarts the 3.6 s, so the earlier unfreeze must not end it.
        StopAllCoroutines();
        StartCoroutine(Unfreeze());
    }
    void CreateZ()
    {
        Instantiate(m_freezePrefab, transform);
    }

    IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(3.6f);
        CancelInvoke("CreateZ");
        m_bFrozen = false;


        // Removes the Z objects by tag across the whole scene.
        GameObject[] zs = GameObject.FindGameObjectsWithTag("Freeze Z");

        foreach (GameObject z in zs)
        {
            Destroy(z);
        }
    }

    #region Move / Visibility
    public void Move(Vector2 movement)
    {

        // Any input resets the demo idle timer, even while frozen, because this check runs before
        // the frozen return.
        if (movement != Vector2.zero)
        {
            PowerupManager.ResetIdleTime();
        }


        if (IsFrozen())
        {
            return;
        }

        // Speed is 3 units/s; input (1,0) over a 0.02 s frame moves the body 0.06.
        m_rb2d.position += movement * m_speed * Time.deltaTime;
    }

    public void SetVisibility(bool bVisible)
    {
        // Without walls nothing changes: no layers, no colour and no timer.
        if (null == m_walls)
        {
            return;
        }
        // Visible means colliding with visible walls and passing through invisible ones; invisible
        // is the reverse. This applies to both the body and the bullets.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Bullet Layer")), LayerMask.NameToLayer("Visible Wall Layer"), !bVisible);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Layer")), LayerMask.NameToLayer("Visible Wall Layer"), !bVisible);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Bullet Layer")), LayerMask.NameToLayer("Invisible Wall Layer"), bVisible);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer((transform.gameObject.name + " Layer")), LayerMask.NameToLayer("Invisible Wall Layer"), bVisible);

        // True only when the requested state differs from the current colour, so setting the same
        // state again never pushes the player.
        bool bSwapped = (bVisible != (m_SpriteRenderer.color == m_colorVisible));

        if (bVisible)
        {
            m_timeSec = 0f;
            m_invisibilityCircle.Circle(0f);

            LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, Vector3.zero);
            lineRenderer.SetPosition(1, Vector3.zero);
                    

            WallController[] walls = m_walls.GetComponentsInChildren<WallController>();
            foreach (WallController wall in walls)
            {
                wall.MakeVisible();
            }

            m_SpriteRenderer.color = m_colorVisible;

            if (bSwapped)
            {
                // If the player now overlaps a wall it can hit, it gets a random push to free it.
                if (null != Physics2D.OverlapBox(GetComponent<Collider2D>().bounds.center,
                        GetComponent<Collider2D>().bounds.size, 0f,1<<LayerMask.NameToLayer("Visible Wall Layer")))
                {
                    // Each component is 1..4 with a random sign, then the vector is scaled to
                    // length 5. For example (3,-4) already has length 5 and stays (3,-4), while
                    // (1,1) becomes about (3.54,3.54).
                    int x = UnityEngine.Random.Range(1, 5);
                    int y = UnityEngine.Random.Range(1, 5);

                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        x *= -1;
                    }


                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        y *= -1;
                    }

                    Vector2 v = new Vector2(x, y);
                    v *= 5f / v.magnitude;


                    m_rb2d.AddForce(v, ForceMode2D.Impulse);
                }
            }
        }
        else
        {
            // The enemy is made visible before this player cloaks.
            m_enemy.SendMessage("SetVisibility", true);
            WallController[] walls = m_walls.GetComponentsInChildren<WallController>();
            foreach (WallController wall in walls)
            {
                // Walls get both players' invisible colours.
                wall.MakeInvisible(m_colorInvisible, m_enemy.GetComponent<PlayerController>().m_colorInvisible);
            }

            m_SpriteRenderer.color = m_colorInvisible;
            m_invisibilityCircle.Circle(1f);
            m_timeSec = Time.timeSinceLevelLoad;


            if (bSwapped)
            {
                if (null != Physics2D.OverlapBox(GetComponent<Collider2D>().bounds.center,
                        GetComponent<Collider2D>().bounds.size, 0f,1 << LayerMask.NameToLayer("Invisible Wall Layer")))
                {
                    int x = UnityEngine.Random.Range(1, 5);
                    int y = UnityEngine.Random.Range(1, 5);

                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        x *= -1;
                    }


                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        y *= -1;
                    }

                    Vector2 v = new Vector2(x, y);
                    v *= 5f / v.magnitude;


                    m_rb2d.AddForce(v, ForceMode2D.Impulse);
                }
            }

            // Only the first cloak in demo mode starts the tutorial, and it marks this player as
            // the cloaked one.
            if (!bVisible && bFirstInvisibility && SplashManager.demoMode)
            {
                bFirstInvisibility = false;
                bTutorialVisible = false;
                ColorCloakTutorial();
            }
        }
    }
    #endregion
    #region Regular Collisions / Damage
    public void PlayDamageSound()
    {
        if (m_sndHit != null)
        {
            m_sndHit.Play();
        }
    }


    void OnCollisionEnter2D(Collision2D coll)
    {
        // Bullets named "<name>_bullet" belong to this player and do no harm to it.
        if (coll.gameObject.tag == "bullet" &&
            coll.gameObject.name != (transform.gameObject.name + "_bullet"))
        {
            // A bullet that is already being destroyed is ignored, so one bullet is never counted
            // twice.
            if (coll.gameObject.GetComponent<BulletBehavior>().m_bDestroying)
            {
                return;
            }
           
            coll.gameObject.SetActive(false);
            coll.gameObject.GetComponent<BulletBehavior>().DestroyForkedSiblings();
            if (null != m_enemy)
            {
                // The hit sound comes from the enemy's audio source.
                m_enemy.GetComponent<PlayerController>().PlayDamageSound();
            }
            TakeDamage(1);
        }
    }


    
    public void TakeDamage(int dam)
    {
        m_healthMgr.TakeDamage(dam);
    }
    #endregion
    #region Tutorial

    /// <summary>
    /// All live bullets are paused, and the first message appears after 0.75 s.
    /// </summary>
    void ColorCloakTutorial()
    {
        bTutorialRunning = true;
        Invoke("TutorialText1", 0.75f);
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        foreach (GameObject b in bullets)
        {
            b.GetComponent<BulletBehavior>().PauseBullet(true);
        }
    }


    void EndTutorial()
    {
        if(bTutorialVisible)
        {
            m_enemy.SendMessage("EndTutorial");
            return;
        }

        // Returns until TutorialText1 has shown the messages.
        if (!msgBluePlayer.activeSelf)
        {
            return;
        }
        msgBluePlayer.SetActive(false);
        msgRedPlayer.SetActive(false);
        message2.text = string.Empty;
        // Restarts the cloak timer so the tutorial time is not counted against it.
        m_timeSec = Time.timeSinceLevelLoad;
        bTutorialRunning = false;
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        foreach (GameObject b in bullets)
        {
            b.GetComponent<BulletBehavior>().PauseBullet(false);
        }
    }

    void TutorialText1()
    {
        msgBluePlayer.SetActive(true);
        msgRedPlayer.SetActive(true);
        Invoke("TutorialText2", 3.5f);
    }
    void TutorialText2()
    {
        // A "Sony" first controller gets the "X" prompt; any other controller gets "A".
        message2.text = "Press \"A\" to Continue";

        string[] names = Input.GetJoystickNames();
        if (names.Length > 0 && names[0].IndexOf("Sony") != -1)
        {
            message2.text = "Press \"X\" to Continue";
        }
    }

    void CheckForTutorialEnd()
    {
        // Input is only read once a prompt is shown, 4.25 s after the tutorial starts.
        if ((message2.text != "Press \"A\" to Continue") && (message2.text != "Press \"X\" to Continue"))
        {
            return;
        }

        string[] names = Input.GetJoystickNames();
        if (names.Length > 0)
        {
            Debug.Log(names[0]);
            if (names[0].IndexOf("Microsoft") != -1 || names[0].IndexOf("Windows") != -1)
            {
                // A press plays the click and the release ends the tutorial; each of the first two
                // controllers can end it.
                if (Input.GetKeyDown(KeyCode.Joystick1Button0)) //A Good
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button0))
                {
                    EndTutorial();
                }
            }
            else if(names[0].IndexOf("Sony") != -1)
            {
                if (Input.GetKeyDown(KeyCode.Joystick1Button1)) //X Good
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick1Button1))
                {
                    EndTutorial();
                }
            }
        }
        if (names.Length > 1)
        {
            if (names[1].IndexOf("Microsoft") != -1 || names[1].IndexOf("Windows") != -1)
            {
                if (Input.GetKeyDown(KeyCode.Joystick2Button0)) //A Good
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button0))
                {
                    EndTutorial();
                }
            }
            else if (names[1].IndexOf("Sony") != -1)
            {
                if (Input.GetKeyDown(KeyCode.Joystick2Button1)) //X Good
                {
                    PlayClickSound();
                }
                else if (Input.GetKeyUp(KeyCode.Joystick2Button1))
                {
                    EndTutorial();
                }
            }
        }
    }
    void PlayClickSound()
    {
        if (PlayerPrefs.GetInt("SFX On", 1) == 1)
        {
            // Uses the fourth AudioSource on the object.
            GetComponents<AudioSource>()[3].Play();
        }
    }
    #endregion
}
