using UnityEngine;

public class InvisibilityPellet : MonoBehaviour
{
    public PowerupManager m_mgr;
    public GameObject toolTip;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<PlayerController>().SetVisibility(false);
            m_mgr.PlaySound();
            m_mgr.PickedUpCloak();
            // The next cloak pellet comes after its random delay.
            m_mgr.CreateInvisibilityPellet();
            Destroy(gameObject);
        }
    }
}
