/*
 * Moves this object straight toward a target, at most m_speed units per unit of elapsedTime,
 * without overshooting.
 */
using UnityEngine;

public class PathfindingAgent : MonoBehaviour 
{
	// Public member variables
	public float m_speed;							// Speed

	public void MoveTowards(Vector2 targetPos, float elapsedTime)
	{
		transform.position = Vector2.MoveTowards( transform.position, targetPos, elapsedTime * m_speed);		
	}
}
