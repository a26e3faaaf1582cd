/*
 * A pickup that reacts when a "Player"-tagged collider enters its trigger. It plays the pickup
 * sound and tells the manager. It then sends the scene's sheep after the collecting player's enemy
 * through SheepScript and NodeGrid, and destroys itself. A new sheep is only made if none exists.
 */
using UnityEngine;

public class SheepPellet : MonoBehaviour {

    NodeGrid m_nodeGridScript;
    public GameObject m_sheepPrefab;
    public PowerupManager m_mgr;
    public GameObject toolTip;


    void Awake()
    {
        // The scene needs an object named "floor" with a NodeGrid.
        m_nodeGridScript = GameObject.Find("floor").GetComponent<NodeGrid>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            m_mgr.PlaySound();
            m_mgr.PickedUpZleep();
            PlayerController player = coll.gameObject.GetComponent<PlayerController>();

            GameObject sheep = GameObject.FindGameObjectWithTag("sheep");

            bool newSheep = true;
            // The existing sheep keeps its position; only a newly made one starts at the pellet.
            if (sheep == null)
            {
                sheep = Instantiate(m_sheepPrefab);
            }
            else
            {
                newSheep = false;
            }

            if (newSheep)
            {
                sheep.transform.position = transform.position;
            }
            // The sheep is parented to the pellet's parent, which is the PowerupManager when
            // MakeSheepPellet spawned the pellet.
            sheep.transform.SetParent(transform.parent);
            sheep.GetComponent<SheepScript>().SetTarget(player.m_enemy);
            m_nodeGridScript.StartChase(sheep, player.m_enemy);
            Destroy(gameObject);
        }
    }
}
