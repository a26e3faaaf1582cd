/*
 * Spawns pickups at random free spots on timers, shows first-time tooltips in demo mode and counts
 * demo idle time. Start hands a sheep instance to the "floor" NodeGrid and finds the "message 2"
 * text. It then starts one delayed cloak pellet and repeating spawns: ammo at 10 s then every 8 s,
 * sheep pellet every 15 s, fork every 20 s, and an idle tick every second. Every timed spawner
 * skips while the tutorial runs. Each pellet gets this manager as m_mgr and calls back PlaySound
 * and a PickedUp* method. The first call of each PickedUp* method hides all tooltips of that type
 * and turns that tooltip off for good.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour {

    /// <summary>
    /// Static flags: a tooltip kind shows until its first pickup. Start clears all four outside
    /// demo mode.
    /// </summary>
    public static bool bDisplayBulletTooltip=true, 
        bDisplayForkTooltip=true, 
        bDisplayCloakTooltip=true, 
        bDisplayZleepTooltip=true;

    [Header("Tool Tips")]
    public GameObject bulletToolTipPrefab, forkToolTipPrefab, zleepToolTipPrefab, cloakToolTipPrefab;
    [Header("Invisibility")]
    public GameObject m_invisibilityPrefab;
    [Header("Sheep")]
    public GameObject m_sheepPowerupPrefab;
    public GameObject m_sheepPrefab;
    [Header("Ammo")]
    public GameObject m_ammoPowerupPrefab;
    [Header("Fork")]
    public GameObject m_forkPowerupPrefab;
    AudioSource m_pickupSnd;
    [HideInInspector]
    public static float idleTime;
    public static Text message2;

    void Awake()
    {
        // Stays null when SFX is off, and PlaySound then does nothing.
        if (PlayerPrefs.GetInt("SFX On", 1) == 1)
        {
            m_pickupSnd = GetComponent<AudioSource>();
        }
    }

    public void PlaySound()
    {
        if (null == m_pickupSnd)
        {
            return;
        }

        m_pickupSnd.Play();
    }

    void Start()
    {
        if (!SplashManager.demoMode)
        {
            bDisplayBulletTooltip = false;
            bDisplayForkTooltip = false;
            bDisplayCloakTooltip = false;
            bDisplayZleepTooltip = false;
        }
        NodeGrid nodeGrid = GameObject.Find("floor").GetComponent<NodeGrid>();

        nodeGrid.Initialize(Instantiate(m_sheepPrefab));

        Text[] texts = FindObjectsOfType<Text>();
        foreach (Text t in texts)
        {
            if(t.name == "message 2")
            {
                message2 = t;
            }
        }
        // The scene needs a Text named "message 2"; otherwise message2 is null here and this line
        // throws.
        message2.text = string.Empty;
        CreateInvisibilityPellet();
        InvokeRepeating("MakeAmmo", 10f, 8f);
        InvokeRepeating("MakeSheepPellet", 15f, 15f);
        InvokeRepeating("MakeFork", 20f, 20f);
        InvokeRepeating("IdleCheck", 1f, 1f);
    }

    public void PickedUpAmmo()
    {
        // Only the first pickup of each kind does anything; later calls return at once.
        if (!bDisplayBulletTooltip)
        {
            return;
        }
        bDisplayBulletTooltip = false;
        GameObject[] ammoPickups = GameObject.FindGameObjectsWithTag("Ammo Pickup");
        foreach(GameObject p in ammoPickups)
        {
            p.GetComponent<AmmoBehavior>().bulletToolTip.SetActive(false);
        }
    }
    public void PickedUpFork()
    {
        if (!bDisplayForkTooltip)
        {
            return;
        }
        bDisplayForkTooltip = false;
        GameObject[] forkPickups = GameObject.FindGameObjectsWithTag("Fork Pickup");
        foreach (GameObject p in forkPickups)
        {
            p.GetComponent<ForkPellet>().forkToolTip.SetActive(false);
        }
    }
    public void PickedUpCloak()
    {
        if (!bDisplayCloakTooltip)
        {
            return;
        }
        bDisplayCloakTooltip = false;
        GameObject[] cloakPickups = GameObject.FindGameObjectsWithTag("Cloak Pickup");
        foreach (GameObject p in cloakPickups)
        {
            p.GetComponent<InvisibilityPellet>().toolTip.SetActive(false);
        }
    }
    public void PickedUpZleep()
    {
        if (!bDisplayZleepTooltip)
        {
            return;
        }
        bDisplayZleepTooltip = false;
        GameObject[] sheepPellets = GameObject.FindGameObjectsWithTag("Sheep Pickup");
        foreach (GameObject p in sheepPellets)
        {
            p.GetComponent<SheepPellet>().toolTip.SetActive(false);
        }

    }

    public static void ResetIdleTime()
    {
        if (!SplashManager.demoMode)
        {
            return;
        }
        // Clears message2 once more than 25 idle seconds have passed, then restarts the count.
        if (idleTime > 25f)
        {
            message2.text = string.Empty;
        }
        idleTime = 0;
    }
    void IdleCheck()
    {

        if (!SplashManager.demoMode)
        {
            return;
        }        
        // Invoked once per second, so the count is in seconds.
        idleTime++;
    }

    public void CreateInvisibilityPellet()
    {
        StartCoroutine( MakeInvisibilityPellet(10f));
    }

    Vector2 GetValidPosition(float raycastDistance)
    {
        // Picks a random screen point and converts it to world space; the loop retries until a
        // point passes every check.
        Vector2 newPosition = Camera.main.ScreenToWorldPoint(new Vector2(Random.Range(0, Screen.width),
            Random.Range(0, Screen.height)));
        bool bSuccessfulPlacement = false;
        while (!bSuccessfulPlacement)
        {
            bSuccessfulPlacement = true;

            // Rejects the lower corners: |x| > 4.5 with y below -4.2.
            if((newPosition.x < -4.5 || newPosition.x > 4.5) && newPosition.y < -4.2f)
            {
                bSuccessfulPlacement = false;
            }

            // Casts eight rays, along the axes and diagonals, up to raycastDistance; any collider
            // hit rejects the spot.
            RaycastHit2D hit = Physics2D.Raycast(newPosition,
            new Vector2(1.2f, 0), raycastDistance);
            if (hit.normal == new Vector2(-1.2f, 0) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(1.2f, 1.2f), raycastDistance);
            if (hit.normal == new Vector2(-1.2f, -1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(-1.2f, -1.2f), raycastDistance);
            if (hit.normal == new Vector2(1.2f, 1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(-1.2f, 1.2f), raycastDistance);
            if (hit.normal == new Vector2(1.2f, -1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(1.2f, -1.2f), raycastDistance);
            if (hit.normal == new Vector2(-1.2f, 1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(-1.2f, 0), raycastDistance);
            if (hit.normal == new Vector2(1.2f, 0) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(0, 1.2f), raycastDistance);
            if (hit.normal == new Vector2(0, -1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            hit = Physics2D.Raycast(newPosition, new Vector2(0, -1.2f), raycastDistance);
            if (hit.normal == new Vector2(0, 1.2f) || hit.collider != null)
            {
                bSuccessfulPlacement = false;
            }
            if (!bSuccessfulPlacement)
            {
                newPosition = Camera.main.ScreenToWorldPoint(new Vector2(Random.Range(0, Screen.width),
                    Random.Range(0, Screen.height)));
            }
        }
        return newPosition;
    }

    void MakeFork()
    {
        if (PlayerController.bTutorialRunning)
        {
            return;
        }

        GameObject[] forkPickups = GameObject.FindGameObjectsWithTag("Fork Pickup");
        // At most one fork pickup exists at a time.
        if (forkPickups != null && forkPickups.Length > 0)
        {
            return;
        }
        float rayDist = Mathf.Max(m_forkPowerupPrefab.GetComponent<SpriteRenderer>().bounds.size.x / 2,
            m_forkPowerupPrefab.GetComponent<SpriteRenderer>().bounds.size.y / 2);

        Vector2 pos = GetValidPosition(rayDist);

        GameObject powerup = Instantiate(m_forkPowerupPrefab, transform);
        powerup.transform.position = pos;
        powerup.GetComponent<ForkPellet>().m_mgr = this;
        if (bDisplayForkTooltip)
        {
            powerup.GetComponent<ForkPellet>().forkToolTip = MakeToolTip(forkToolTipPrefab, pos);
        }
    }

    void MakeAmmo()
    {
        if (PlayerController.bTutorialRunning)
        {
            return;
        }

        GameObject[] ammoPickups = GameObject.FindGameObjectsWithTag("Ammo Pickup");
        // Returns only when two or more exist, so up to two ammo pickups can be out at once.
        if (ammoPickups != null && ammoPickups.Length > 1)
        {
            return;
        }

        // Half the larger collider side; for example 0.8 x 0.4 bounds give 0.4.
        float rayDist = Mathf.Max(m_ammoPowerupPrefab.GetComponent<BoxCollider2D>().bounds.size.x / 2,
            m_ammoPowerupPrefab.GetComponent<BoxCollider2D>().bounds.size.y / 2);

        Vector2 pos = GetValidPosition(rayDist);

        GameObject powerup = Instantiate(m_ammoPowerupPrefab, transform);
        AmmoBehavior bullets = powerup.GetComponent<AmmoBehavior>();
        bullets.SetNumberAmmo(3);
        powerup.transform.position = pos;
        bullets.m_mgr = this;
        if (bDisplayBulletTooltip)
        {
            bullets.bulletToolTip = MakeToolTip(bulletToolTipPrefab, pos);
        }
    }

    GameObject MakeToolTip(GameObject prefab, Vector2 pos)
    {
        // The tooltip sits 0.55 world units below the pickup and is placed in screen coordinates
        // under the first Canvas found.
        pos.y -= 0.55f;
        GameObject Tip = Instantiate(prefab, FindObjectOfType<Canvas>().transform);
        Vector2 pos2 = Camera.main.WorldToScreenPoint(pos);
        Tip.transform.position = pos2;
        return Tip;
    }

    /// <summary>
    /// Each call spawns one pellet.
    /// </summary>
    IEnumerator MakeInvisibilityPellet(float randomDelay)
    {
        // Waits out the tutorial in 1 s steps.
        while (PlayerController.bTutorialRunning)
        {
            yield return new WaitForSeconds(1);
        }
        if (randomDelay > 0)
        {
            // Uses the float overload: a randomDelay of 10 waits between 1 and 10 s.
            yield return new WaitForSeconds(Random.Range(1, randomDelay));
        }

        float rayDist = Mathf.Max(m_invisibilityPrefab.GetComponent<SpriteRenderer>().bounds.size.x / 2,
            m_invisibilityPrefab.GetComponent<SpriteRenderer>().bounds.size.y / 2);

        Vector2 pos = GetValidPosition(rayDist);

        GameObject powerup = Instantiate(m_invisibilityPrefab, transform);
        powerup.transform.position = pos;
        powerup.GetComponent<InvisibilityPellet>().m_mgr = this;
        if (bDisplayCloakTooltip)
        {
            powerup.GetComponent<InvisibilityPellet>().toolTip = MakeToolTip(cloakToolTipPrefab, pos);
        }
    }

    void MakeSheepPellet()
    {
        if (PlayerController.bTutorialRunning)
        {
            return;
        }

        GameObject[] sheepPellets = GameObject.FindGameObjectsWithTag("Sheep Pickup");
        // At most one sheep pellet exists at a time.
        if (sheepPellets != null && sheepPellets.Length > 0)
        {
            return;
        }
        float rayDist = Mathf.Max(m_sheepPowerupPrefab.GetComponent<SpriteRenderer>().bounds.size.x / 2,
            m_sheepPowerupPrefab.GetComponent<SpriteRenderer>().bounds.size.y / 2);

        Vector2 pos = GetValidPosition(rayDist);

        GameObject powerup = Instantiate(m_sheepPowerupPrefab, transform);
        powerup.transform.position = pos;
        powerup.transform.parent = transform;
        powerup.GetComponent<SheepPellet>().m_mgr = this;
        if (bDisplayZleepTooltip)
        {
            powerup.GetComponent<SheepPellet>().toolTip = MakeToolTip(zleepToolTipPrefab, pos);
        }

    }

}
