using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads this player's pad in a battle: the stick moves it and the select button fires.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public int m_joystick = 1;          // 1 for Blue, 2 for Red, before any swap
    public GameObject m_bulletPrefab;
    public int m_ammo;
    public bool m_bFork;

    PlayerController m_player;
    Vector2 m_aim;

    void Awake()
    {
        m_player = GetComponent<PlayerController>();
        if (PlayerPrefs.GetInt("JoystickSwap", 0) == 1)
        {
            m_joystick = 3 - m_joystick;
        }
    }

    void Start()
    {
        m_aim = m_player.m_enemy.transform.position - transform.position;
    }

    void Update()
    {
        // Up is positive, as in the menu.
        Vector2 stick = new Vector2(Input.GetAxis("GP" + m_joystick + " Horizontal"), Input.GetAxis("GP" + m_joystick + " Vertical"));
        if (stick != Vector2.zero)
        {
            m_aim = stick;
        }
        m_player.Move(stick);

        if (SelectPressed() && m_ammo > 0 && !m_player.IsFrozen())
        {
            Fire();
        }
    }

    bool SelectPressed()
    {
        string[] names = Input.GetJoystickNames();
        if (names.Length < m_joystick)
        {
            return false;
        }
        string name = names[m_joystick - 1];
        // Button 0 on Microsoft or Windows pads, button 1 on Sony pads.
        if (name.IndexOf("Microsoft") != -1 || name.IndexOf("Windows") != -1)
        {
            return Input.GetKeyDown(m_joystick == 1 ? KeyCode.Joystick1Button0 : KeyCode.Joystick2Button0);
        }
        if (name.IndexOf("Sony") != -1)
        {
            return Input.GetKeyDown(m_joystick == 1 ? KeyCode.Joystick1Button1 : KeyCode.Joystick2Button1);
        }
        return false;
    }

    void Fire()
    {
        m_ammo--;
        // A forked shot leaves as three bullets fanned 30 degrees apart.
        float[] angles = m_bFork ? new float[] { -30f, 0f, 30f } : new float[] { 0f };
        m_bFork = false;
        List<BulletBehavior> shot = new List<BulletBehavior>();
        foreach (float angle in angles)
        {
            GameObject bullet = Instantiate(m_bulletPrefab);
            bullet.name = gameObject.name + "_bullet";
            bullet.layer = LayerMask.NameToLayer(gameObject.name + " Bullet Layer");
            bullet.transform.position = transform.position;
            shot.Add(bullet.GetComponent<BulletBehavior>());
        }
        for (int i = 0; i < angles.Length; i++)
        {
            float rad = angles[i] * System.MathF.PI / 180f;
            Vector2 dir = new Vector2(m_aim.x * System.MathF.Cos(rad) - m_aim.y * System.MathF.Sin(rad), m_aim.x * System.MathF.Sin(rad) + m_aim.y * System.MathF.Cos(rad));
            shot[i].Fire(dir, shot);
        }
    }
}
