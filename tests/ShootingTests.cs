/*
 * Checks firing in the arena: ammo pickups, walls stopping bullets, damage to the enemy only,
 * forked shots and the last hit ending a battle, then plays a whole scripted match. Place moves a
 * player directly and waits a frame so the move takes effect before the next command.
 */
using UnityEngine;
using Xunit;

public class ShootingTests
{
    static void Place(string name, float x, float y)
    {
        Game.Find(name).transform.position = new Vector2(x, y);
        Game.Run("wait 0.05");
    }

    static int Health(string name)
    {
        return Game.Get<HealthManager>(name).m_health;
    }

    [Fact]
    public void AmmoGivesThreeShotsThatHurtOnlyTheEnemy()
    {
        PlayerPrefs.SetInt("SFX On", 1);
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 10.1");
        // Before any ammo, firing makes no bullet.
        Game.Tap("Joystick1Button0");
        Assert.Null(Game.Find("Blue_bullet"));
        Game.PutOn("Ammo Pickup", "Blue");
        Assert.Equal(3, Game.Get<PlayerInput>("Blue").m_ammo);

        // The wall at x = -3 stops the first shot; Blue's own bullet leaves it unhurt.
        Game.Tap("Joystick1Button0", 0.05f);
        Assert.NotNull(Game.Find("Blue_bullet"));
        Game.Run("wait 0.5");
        Assert.Null(Game.Find("Blue_bullet"));
        Assert.Equal(3, Health("Blue"));

        // Placed level on y = -4 so the shot crosses to Red.
        Place("Blue", -6f, -4f);
        Place("Red", 6f, -4f);
        Game.Tap("Joystick1Button0", 2f);
        Assert.Equal(2, Health("Red"));
        // Only the shooter's second AudioSource plays, with SFX On set above.
        Assert.True(Game.Get<PlayerController>("Blue").GetComponents<AudioSource>()[1].isPlaying);
        Assert.False(Game.Get<PlayerController>("Red").GetComponents<AudioSource>()[1].isPlaying);
        Game.Tap("Joystick1Button0", 2f);
        // Count: the shot into the wall and two at Red use all three; this fourth press makes no
        // bullet and health stops at 1.
        Game.Tap("Joystick1Button0", 0.05f);
        Assert.Null(Game.Find("Blue_bullet"));
        Assert.Equal(1, Health("Red"));
    }

    [Fact]
    public void ForkedShotLeavesAsThreeAndOneHitRemovesTheRest()
    {
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 20.1");
        Game.PutOn("Ammo Pickup", "Blue");
        Game.PutOn("Fork Pickup", "Blue");
        Place("Blue", 0f, 0f);
        Place("Red", 1.5f, 0f);
        // A wait of 0 reads the three bullets the moment they are fired.
        Game.Tap("Joystick1Button0", 0f);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("bullet").Length);
        Game.Run("wait 0.2");
        Assert.Equal(2, Health("Red"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("bullet"));

        // All three reach Red in one frame: the siblings already being destroyed do no damage.
        Game.Run("wait 20");
        Game.PutOn("Fork Pickup", "Blue");
        Place("Blue", 0f, 0f);
        Place("Red", 0.7f, 0f);
        Game.Tap("Joystick1Button0", 0.2f);
        Assert.Equal(1, Health("Red"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("bullet"));
    }

    [Fact]
    public void LastHitEndsTheBattleAndAWholeMatchPlaysFromTheMenu()
    {
        Game.Start("transition", false, "Sony DS4", "Sony DS4");
        Game.Run("wait 10.1");
        Game.PutOn("Ammo Pickup", "Red");
        // One hit from defeat.
        Game.Get<HealthManager>("Blue").m_health = 1;
        Place("Blue", -6f, -4f);
        Place("Red", 6f, -4f);
        // Red fires with button 1, the DS4's X.
        Game.Tap("Joystick2Button1", 2f);
        Assert.Equal("Red", PlayerPrefs.GetString("Winner"));
        Assert.NotNull(Game.Find("WinSceneManager"));

        // The README's typed match: three battles from the splash, back to the menu.
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        // Demo Mode saved as 1 routes the menu through the tutorial.
        PlayerPrefs.SetInt("Demo Mode", 1);
        PlayerPrefs.SetInt("JoystickSwap", 0);
        Program.Start("splash");
        // The path is relative to the test's working directory.
        Game.Run(System.IO.File.ReadAllText("../../../../example/match.txt"));
        System.Console.SetOut(console);
        Assert.Equal("scene splash scene menu scene tutorial scene transition scene win scene transition scene win scene transition scene win scene menu",
            string.Join(" ", output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries)).Trim());
    }
}
