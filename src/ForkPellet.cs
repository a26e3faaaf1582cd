using UnityEngine;

public class ForkPellet : MonoBehaviour
{
    public PowerupManager m_mgr;
    public GameObject forkToolTip;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // The player's next shot forks.
            coll.gameObject.GetComponent<PlayerInput>().m_bFork = true;
            m_mgr.PlaySound();
            m_mgr.PickedUpFork();
            Destroy(gameObject);
        }
    }
}
