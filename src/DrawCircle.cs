using UnityEngine;

/// <summary>
/// Draws an arc round the player with its LineRenderer.
/// </summary>
public class DrawCircle : MonoBehaviour
{
    public float m_radius = 0.5f;
    public int m_segments = 60;

    /// <summary>
    /// The share of a full turn: 1 is the whole ring, 0.6 three fifths of it, 0 draws nothing.
    /// </summary>
    public void Circle(float share)
    {
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        int segments = (int)(share * m_segments + 0.5f);
        lineRenderer.positionCount = segments > 0 ? segments + 1 : 0;
        for (int i = 0; i <= segments && segments > 0; i++)
        {
            float angle = 2f * System.MathF.PI * i / m_segments;
            lineRenderer.SetPosition(i, transform.position + new Vector3(System.MathF.Cos(angle), System.MathF.Sin(angle), 0f) * m_radius);
        }
    }
}
