using System.Collections.Generic;
using UnityEngine;

public class BulletBehavior : MonoBehaviour
{
    public float m_speed = 8f;
    public bool m_bDestroying;

    // Every bullet of this bullet's shot, itself included.
    List<BulletBehavior> m_shot = new List<BulletBehavior>();
    Vector2 m_pausedVelocity;

    public void Fire(Vector2 direction, List<BulletBehavior> shot)
    {
        m_shot = shot;
        GetComponent<Rigidbody2D>().velocity = direction * (m_speed / direction.magnitude);
    }

    public void PauseBullet(bool bPause)
    {
        Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
        if (bPause)
        {
            m_pausedVelocity = rb2d.velocity;
            rb2d.velocity = Vector2.zero;
        }
        else
        {
            rb2d.velocity = m_pausedVelocity;
        }
    }

    public void DestroyForkedSiblings()
    {
        foreach (BulletBehavior bullet in m_shot)
        {
            bullet.DestroyBullet();
        }
    }

    void DestroyBullet()
    {
        m_bDestroying = true;
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Players handle the bullets that reach them; walls and the border stop it.
        if (coll.gameObject.tag != "Player")
        {
            DestroyBullet();
        }
    }
}
