using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds each scene that the code loads, laid out as the editor would have laid it. Sprites are
/// blank placeholders named after the field that holds them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Scene("splash", Splash);
        Scene("menu", Menu);
        Scene("tutorial", Tutorial);
        Scene("transition", Arena);
        Scene("win", Win);

        // The project's layers, and bullets pass through bullets.
        string[] layers = { "Default", "Blue Layer", "Red Layer", "Blue Bullet Layer", "Red Bullet Layer", "Visible Wall Layer", "Invisible Wall Layer" };
        for (int i = 0; i < layers.Length; i++)
        {
            LayerMask.m_names[i == 0 ? 0 : i + 7] = layers[i];
        }
        Physics2D.IgnoreLayerCollision(10, 10);
        Physics2D.IgnoreLayerCollision(10, 11);
        Physics2D.IgnoreLayerCollision(11, 11);
    }

    static void Scene(string name, Action build)
    {
        Engine.m_scenes[name] = () =>
        {
            Console.WriteLine("scene " + name);
            build();
        };
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector2(x, y);
        return go;
    }

    static SpriteRenderer Sprite(GameObject go, Sprite sprite)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        return sr;
    }

    static Sprite Blank(string name, float w = 1f, float h = 1f)
    {
        return new Sprite(name, new Vector2(w, h));
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // Gives each Sprite field of the script its placeholder.
    static void Placeholders(MonoBehaviour script)
    {
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            if (f.FieldType == typeof(Sprite))
            {
                f.SetValue(script, Blank(f.Name));
            }
        }
    }

    static Transform Canvas()
    {
        return Make("Canvas").AddComponent<Canvas>().transform;
    }

    static void Splash()
    {
        Transform canvas = Canvas();
        GameObject go = Make("SplashManager");
        go.AddComponent<VideoPlayer>().length = 5;
        go.AddComponent<SplashManager>().warningText = Label("warning", canvas, "Running in Demo Mode");
    }

    static void Menu()
    {
        GameObject music = Make("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManagerSingleton>();

        Transform canvas = Canvas();
        GameObject go = Make("MenuManager");
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        MenuManager m = go.AddComponent<MenuManager>();
        Placeholders(m);
        m.m_background = Make("background", canvas);
        m.m_background.AddComponent<Image>().sprite = m.m_playBackground;
        m.m_warningText = Label("warning", canvas, "");

        Sprite[] buttons = { m.m_playHiSprite, m.m_helpSprite, m.m_settingsSprite, m.m_creditsSprite };
        GameObject[] btns = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            btns[i] = Make(new[] { "play", "help", "settings", "credits" }[i], null, -5f, 2f - 1.3f * i);
            Sprite(btns[i], buttons[i]);
        }
        m.m_playBtn = btns[0];
        m.m_helpBtn = btns[1];
        m.m_settingsBtn = btns[2];
        m.m_creditsBtn = btns[3];

        m.m_playOptions = Make("battles", null, 2f, 0f);
        Sprite[] options = { m.m_oneBattleSprite, m.m_threeBattleSprite, m.m_fiveBattleSprite };
        for (int i = 0; i < 3; i++)
        {
            Sprite(Make(new[] { "one", "three", "five" }[i], m.m_playOptions.transform, 2f, 1.5f - 1.5f * i), options[i]);
        }
        m.m_helpSubMenu = Make("help panel", null, 2f, 0f);
        m.m_helpSubMenu.SetActive(false);
        m.m_creditsSubMenu = Make("credits panel", null, 2f, 0f);
        m.m_creditsSubMenu.SetActive(false);

        // Active at load, so that the switches wake; MenuManager hides it.
        m.m_settingsSubMenu = Make("settings panel", null, 2f, 0f);
        Sprite[] settings = { m.m_musicSprite, m.m_sfxSprite, m.m_swapSprite };
        GameObject[] radios = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject option = Make(new[] { "music", "sfx", "swap" }[i], m.m_settingsSubMenu.transform, 1f, 1.5f - 1.5f * i);
            Sprite(option, settings[i]);
            radios[i] = Make("radio", option.transform, 3f, 1.5f - 1.5f * i);
            radios[i].AddComponent<RadioButton>();
            Sprite(Make("switch", radios[i].transform, 3f, 1.5f - 1.5f * i), Blank("switch"));
        }
        m.m_musicRB = radios[0];
        m.m_sfxRB = radios[1];
        m.m_swapRB = radios[2];
    }

    static void Tutorial()
    {
        Transform canvas = Canvas();
        GameObject go = Make("TutorialManager");
        go.AddComponent<AudioSource>();
        go.AddComponent<SoundManager>();
        go.AddComponent<TutorialManager>().txtController = Label("txtController", canvas, "Press \"A\" to Continue");
    }

    static void Win()
    {
        Transform canvas = Canvas();
        GameObject background = Make("background", canvas);
        Image image = background.AddComponent<Image>();
        GameObject go = Make("WinSceneManager", canvas);
        Label("headline", go.transform, "");
        Label("subtitle", go.transform, "");
        Label("score", go.transform, "");
        WinSceneManager w = go.AddComponent<WinSceneManager>();
        Placeholders(w);
        w.m_background = background;
        image.sprite = w.m_backgroundSprite1;
    }

    static GameObject Prefab(string name, string tag, float size)
    {
        GameObject go = Engine.Prefab(name);
        go.tag = tag;
        Sprite(go, Blank(name, size, size));
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go;
    }

    static GameObject Pickup<T>(string name, string tag) where T : MonoBehaviour, new()
    {
        GameObject go = Prefab(name, tag, 0.5f);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    static GameObject ToolTip(string name)
    {
        GameObject go = Engine.Prefab(name);
        go.AddComponent<Image>().sprite = Blank(name);
        return go;
    }

    static void Arena()
    {
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        GameObject floor = Make("floor");
        Sprite(floor, Blank("floor", 16.2f, 9f)).color = new Color(0.8f, 0.8f, 0.8f);
        floor.AddComponent<NodeGrid>();

        // x, y, width, height, and whether the visible player sees it.
        float[,] layout = {
            { -3f, 0.5f, 0.4f, 4f, 1 }, { 3f, 0.5f, 0.4f, 4f, 1 }, { -5.5f, -3f, 3f, 0.4f, 1 }, { 5.5f, 3f, 3f, 0.4f, 1 },
            { 0f, 2f, 4f, 0.4f, 0 }, { 0f, -2f, 4f, 0.4f, 0 }, { -5.5f, 3f, 3f, 0.4f, 0 }, { 5.5f, -3f, 3f, 0.4f, 0 },
        };
        GameObject walls = Make("walls");
        for (int i = 0; i < layout.GetLength(0); i++)
        {
            GameObject wall = Make("wall", walls.transform, layout[i, 0], layout[i, 1]);
            Sprite(wall, Blank("wall", layout[i, 2], layout[i, 3]));
            wall.AddComponent<BoxCollider2D>().size = new Vector2(layout[i, 2], layout[i, 3]);
            wall.AddComponent<WallController>().SetVisibility(layout[i, 4] == 1);
        }

        // Plain colliders along the screen's edges.
        GameObject border = Make("border");
        float[,] edges = { { 0f, 5f, 19f, 1f }, { 0f, -5f, 19f, 1f }, { -8.89f, 0f, 1f, 11f }, { 8.89f, 0f, 1f, 11f } };
        for (int i = 0; i < 4; i++)
        {
            Make("edge", border.transform, edges[i, 0], edges[i, 1]).AddComponent<BoxCollider2D>().size = new Vector2(edges[i, 2], edges[i, 3]);
        }

        Transform canvas = Canvas();
        Text message2 = Label("message 2", canvas, "");
        GameObject msgBlue = Label("Blue message", canvas, "Blue: while cloaked, only the walls you see stop you").gameObject;
        GameObject msgRed = Label("Red message", canvas, "Red: your walls change while the enemy is cloaked").gameObject;

        GameObject bullet = Prefab("bullet", "bullet", 0.2f);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BulletBehavior>();
        GameObject z = Engine.Prefab("Freeze Z");
        z.tag = "Freeze Z";
        z.transform.position = new Vector2(0.3f, 0.5f);
        Sprite(z, Blank("Freeze Z", 0.3f, 0.3f));

        PlayerController blue = Player("Blue", -6f, new Color(0.2f, 0.4f, 1f), new Color(0.6f, 0.8f, 1f), 1, bullet);
        PlayerController red = Player("Red", 6f, new Color(1f, 0.2f, 0.2f), new Color(1f, 0.7f, 0.7f), 2, bullet);
        foreach (PlayerController p in new[] { blue, red })
        {
            p.m_enemy = (p == blue ? red : blue).gameObject;
            p.m_freezePrefab = z;
            p.m_walls = walls;
            p.msgBluePlayer = msgBlue;
            p.msgRedPlayer = msgRed;
            p.message2 = message2;
        }

        GameObject manager = Make("PowerupManager");
        manager.AddComponent<AudioSource>();
        PowerupManager pm = manager.AddComponent<PowerupManager>();
        pm.bulletToolTipPrefab = ToolTip("bulletToolTipPrefab");
        pm.forkToolTipPrefab = ToolTip("forkToolTipPrefab");
        pm.zleepToolTipPrefab = ToolTip("zleepToolTipPrefab");
        pm.cloakToolTipPrefab = ToolTip("cloakToolTipPrefab");
        pm.m_invisibilityPrefab = Pickup<InvisibilityPellet>("cloak", "Cloak Pickup");
        pm.m_ammoPowerupPrefab = Pickup<AmmoBehavior>("ammo", "Ammo Pickup");
        pm.m_forkPowerupPrefab = Pickup<ForkPellet>("fork", "Fork Pickup");
        pm.m_sheepPowerupPrefab = Pickup<SheepPellet>("zleep", "Sheep Pickup");
        // The sheep waits at the top until a pellet sends it.
        pm.m_sheepPrefab = Prefab("sheep", "sheep", 0.8f);
        pm.m_sheepPrefab.transform.position = new Vector2(0f, 4f);
        pm.m_sheepPrefab.AddComponent<SheepScript>();
        pm.m_sheepPrefab.AddComponent<PathfindingAgent>().m_speed = 3.5f;
        pm.m_sheepPowerupPrefab.GetComponent<SheepPellet>().m_sheepPrefab = pm.m_sheepPrefab;
    }

    static PlayerController Player(string name, float x, Color visible, Color invisible, int joystick, GameObject bullet)
    {
        GameObject go = Make(name, null, x, 0f);
        go.tag = "Player";
        Sprite(go, Blank(name, 0.6f, 0.6f));
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        go.AddComponent<Rigidbody2D>().drag = 5f;
        // Index 1 is hit, 2 is sheep and 3 is the click.
        for (int i = 0; i < 4; i++)
        {
            go.AddComponent<AudioSource>();
        }
        go.AddComponent<LineRenderer>();
        go.AddComponent<DrawCircle>();
        go.AddComponent<HealthManager>().m_health = 3;
        PlayerInput input = go.AddComponent<PlayerInput>();
        input.m_joystick = joystick;
        input.m_bulletPrefab = bullet;
        PlayerController p = go.AddComponent<PlayerController>();
        p.m_colorVisible = visible;
        p.m_colorInvisible = invisible;
        return p;
    }
}
