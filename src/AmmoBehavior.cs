using UnityEngine;

public class AmmoBehavior : MonoBehaviour
{
    public PowerupManager m_mgr;
    public GameObject bulletToolTip;
    int m_numberAmmo;

    public void SetNumberAmmo(int numberAmmo)
    {
        m_numberAmmo = numberAmmo;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<PlayerInput>().m_ammo += m_numberAmmo;
            m_mgr.PlaySound();
            m_mgr.PickedUpAmmo();
            Destroy(gameObject);
        }
    }
}
