using UnityEngine;
using UnityEngine.SceneManagement;

public class HealthManager : MonoBehaviour
{
    public int m_health = 3;

    public bool IsAlive()
    {
        return m_health > 0;
    }

    /// <summary>
    /// The hit that takes health to 0 makes the enemy the winner and loads the win screen.
    /// </summary>
    public void TakeDamage(int dam)
    {
        if (!IsAlive())
        {
            return;
        }
        m_health -= dam;
        if (!IsAlive())
        {
            PlayerPrefs.SetString("Winner", GetComponent<PlayerController>().m_enemy.name);
            SceneManager.LoadScene("win");
        }
    }
}
