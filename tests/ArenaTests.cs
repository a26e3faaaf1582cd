/*
 * Starts the arena scene through Game, feeds it typed stick, button and wait commands, and checks
 * player positions, cloak colours on players and walls, and the pickup schedule. PlayerPrefs and
 * the static flags on PlayerController and PowerupManager outlive a scene, so each test sets what
 * it relies on before Game.Start and puts some values back. Times below count from loading and
 * include Game.Start's own 0.05 s wait.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    static Vector2 At(string name)
    {
        return Game.Find(name).transform.position;
    }

    [Fact]
    public void SticksMovePlayersAndOnlyTheirKindOfWallStopsThem()
    {
        // With the swap off GP1 steers Blue and GP2 steers Red; the second half of the test turns
        // it on.
        PlayerPrefs.SetInt("JoystickSwap", 0);
        Game.Start("transition", false, "Microsoft Xbox", "Sony DS4");
        // The players keep the screen's extents in world units, and walls draw on their own layer.
        Assert.Equal(8.89f, Game.Get<PlayerController>("Blue").m_screenWidth, 2);
        Assert.Equal(5f, Game.Get<PlayerController>("Blue").m_screenHeight, 2);
        Assert.All(Game.Find("walls").GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("wall_sort_layer", r.sortingLayerName));
        Game.Run("axis GP1 Horizontal 1\naxis GP2 Vertical 1\nwait 2\naxis GP1 Horizontal 0");
        // The visible walls at x = -3 and y = 3 stop them.
        Assert.InRange(At("Blue").x, -3.6f, -3.45f);
        Assert.InRange(At("Red").y, 2.4f, 2.55f);
        // The invisible wall at y = -3 lets the visible Red through.
        Game.Run("axis GP2 Vertical -1\nwait 3\naxis GP2 Vertical 0");
        Assert.True(At("Red").y < -3.5f);

        PlayerPrefs.SetInt("JoystickSwap", 1);
        Game.Start("transition", false, "Microsoft Xbox", "Sony DS4");
        Game.Run("axis GP1 Horizontal -1\nwait 1");
        // Exact equality: with the swap on GP1 leaves Blue still and drives Red left to the
        // visible wall near x = 3.
        Assert.Equal(-6f, At("Blue").x);
        Assert.InRange(At("Red").x, 3.45f, 3.6f);
        // Put back, as PlayerPrefs persist between tests.
        PlayerPrefs.SetInt("JoystickSwap", 0);
    }

    [Fact]
    public void CloakHidesThePickerForTenSecondsAndSwapsTheWalls()
    {
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        // By 10.5 s a cloak pickup exists, which PutOn needs to find by tag.
        Game.Run("wait 10.5");
        PlayerController blue = Game.Get<PlayerController>("Blue");
        // Indices follow the child order under walls; walls[4] takes Blue's cloak colour and
        // walls[0] Red's.
        WallController[] walls = Game.Find("walls").GetComponentsInChildren<WallController>();
        Game.PutOn("Cloak Pickup", "Blue");
        Assert.False(blue.IsVisible());
        Assert.True(Game.Get<PlayerController>("Red").IsVisible());
        Assert.Equal(blue.m_colorInvisible, Game.Get<SpriteRenderer>("Blue").color);
        // The cloak line starts with 61 points and loses them as the cloak runs down, to 37 about
        // four seconds later.
        Assert.Equal(61, Game.Get<LineRenderer>("Blue").positionCount);
        Assert.Equal(blue.m_colorInvisible, walls[4].GetComponent<SpriteRenderer>().color);
        Assert.Equal(Game.Get<PlayerController>("Red").m_colorInvisible, walls[0].GetComponent<SpriteRenderer>().color);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Cloak Pickup"));

        // Cloaked, Blue passes the visible wall at x = -3.
        Game.Run("axis GP1 Horizontal 1\nwait 2\naxis GP1 Horizontal 0\nwait 1.9");
        Assert.True(At("Blue").x > -1f);
        Assert.Equal(37, Game.Get<LineRenderer>("Blue").positionCount);
        // Worked number: 0.05 + 2 + 1.9 + 6.2 = 10.15 s since the pickup, just past ten seconds.
        Game.Run("wait 6.2");
        Assert.True(blue.IsVisible());
        Assert.Equal(blue.m_colorVisible, Game.Get<SpriteRenderer>("Blue").color);
        Assert.Equal(Color.black, walls[0].GetComponent<SpriteRenderer>().color);
        Game.Run("wait 4.5");
        Assert.Single(GameObject.FindGameObjectsWithTag("Cloak Pickup"));
    }

    /// <summary>
    /// Compares each tagged object's bounds with every BoxCollider2D, skipping only colliders on
    /// the object itself, so pickups of one tag are also checked against each other.
    /// </summary>
    static void AssertOnFreeSpots(string tag)
    {
        foreach (GameObject p in GameObject.FindGameObjectsWithTag(tag))
        {
            Bounds b = p.GetComponent<Collider2D>().bounds;
            foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Bounds o = c.bounds;
                // Strict comparisons let boxes share an edge: with b spanning x 0 to 1 and o
                // spanning 1 to 2, o.min.x < b.max.x is 1 < 1, false.
                bool overlaps = b.min.x < o.max.x && o.min.x < b.max.x && b.min.y < o.max.y && o.min.y < b.max.y;
                Assert.True(c.gameObject == p || !overlaps, tag + " overlaps " + c.name);
            }
        }
    }

    [Fact]
    public void PickupsSpawnOnScheduleWithinTheirCapsOnFreeSpots()
    {
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        // Cumulative times: the first ammo appears between 9.85 and 10.15 s, a sheep pickup by
        // 15.15, a second ammo by 18.15 and a fork by 20.15.
        Game.Run("wait 9.8");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ammo Pickup"));
        Game.Run("wait 0.3");
        Assert.Single(GameObject.FindGameObjectsWithTag("Ammo Pickup"));
        Assert.Null(Game.Find("bulletToolTipPrefab(Clone)"));
        Game.Run("wait 5");
        Assert.Single(GameObject.FindGameObjectsWithTag("Sheep Pickup"));
        Game.Run("wait 3");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ammo Pickup").Length);
        Game.Run("wait 2");
        Assert.Single(GameObject.FindGameObjectsWithTag("Fork Pickup"));
        Game.Run("wait 21");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ammo Pickup").Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("Sheep Pickup"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Fork Pickup"));
        foreach (string tag in new[] { "Ammo Pickup", "Sheep Pickup", "Fork Pickup", "Cloak Pickup" })
        {
            AssertOnFreeSpots(tag);
        }

        // In demo mode each pickup shows a tooltip until the first of its kind is picked up.
        PlayerController.bFirstInvisibility = false;
        PowerupManager.bDisplayBulletTooltip = true;
        Game.Start("transition", true, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 18.1");
        GameObject[] ammo = GameObject.FindGameObjectsWithTag("Ammo Pickup");
        Assert.True(ammo[0].GetComponent<AmmoBehavior>().bulletToolTip.activeSelf);
        // Collecting one ammo hides the tooltip on every ammo pickup.
        Game.PutOn("Ammo Pickup", "Blue");
        Assert.False(ammo[0].GetComponent<AmmoBehavior>().bulletToolTip.activeSelf);
        Assert.False(ammo[1].GetComponent<AmmoBehavior>().bulletToolTip.activeSelf);
        Game.Run("wait 8");
        // The ammo spawned after that first pickup has no tooltip object.
        Assert.Null(GameObject.FindGameObjectsWithTag("Ammo Pickup")[1].GetComponent<AmmoBehavior>().bulletToolTip);
    }

    [Fact]
    public void FirstDemoCloakPausesPlayForTheTutorial()
    {
        PlayerController.bFirstInvisibility = true;
        Game.Start("transition", true, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 10.5");
        Game.PutOn("Ammo Pickup", "Blue");
        Game.Run("down Joystick1Button0\nwait 0.05\nup Joystick1Button0");
        Game.PutOn("Cloak Pickup", "Red");
        Assert.True(PlayerController.bTutorialRunning);
        Vector2 bullet = At("Blue_bullet");
        Vector2 red = At("Red");
        // Play is paused: over 4.3 s neither Red nor Blue's bullet moves.
        Game.Run("axis GP2 Horizontal -1\nwait 4.3\naxis GP2 Horizontal 0");
        Assert.Equal(bullet, At("Blue_bullet"));
        Assert.Equal(red, At("Red"));
        Assert.NotNull(Game.Find("Blue message"));
        Assert.Equal("Press \"A\" to Continue", Game.Get<Text>("message 2").text);

        Game.Tap("Joystick2Button0", 0.05f);
        Assert.False(PlayerController.bTutorialRunning);
        Assert.Null(Game.Find("Blue message"));
        Assert.NotEqual(bullet, At("Blue_bullet"));
        // Worked number: 0.05 + 4.3 + 0.1 + 9.4 = 13.85 s after the pickup Red is still hidden, so
        // the paused time does not count toward the cloak.
        Game.Run("wait 9.4");
        Assert.False(Game.Get<PlayerController>("Red").IsVisible());
        Game.Run("wait 0.7");
        Assert.True(Game.Get<PlayerController>("Red").IsVisible());

        // The second cloak shows no tutorial.
        Game.Run("wait 10");
        Game.PutOn("Cloak Pickup", "Blue");
        Assert.False(Game.Get<PlayerController>("Blue").IsVisible());
        Assert.False(PlayerController.bTutorialRunning);
    }
}
