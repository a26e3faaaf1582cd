/*
 * Animates a toggle by sliding its first child between its start position and 0.75 units to the
 * right (off). Switch flips the state and starts a timed slide that Update runs, while SetToOff
 * jumps straight to the off position.
 */
using UnityEngine;

public class RadioButton : MonoBehaviour {

    Transform m_switchTransform;
    bool m_bOn = true;
    float speed = 10.0f;

    bool m_bSwitching;

    Vector2 start;
    Vector2 end;

    float startTime;
    float journeyLength;

    public bool IsOn()
    {
        return m_bOn;
    }

    void Awake()
    {
        m_switchTransform = transform.GetChild(0);
        start = m_switchTransform.position;
        // Start and end are taken from the knob's world position at Awake.
        end = new Vector2(m_switchTransform.position.x+.75f, m_switchTransform.position.y);
    }

    public void SetToOff()
    {
        m_switchTransform.position = end;
        m_bOn = false;
    }

    public bool Switch()
    {
        // Returns false and ignores the call while a slide is running.
        if (m_bSwitching)
        {
            return false;
        }
        Debug.Log("switch");

        m_bSwitching = true;
       
        startTime = Time.time;
        if (m_bOn)
        {
            journeyLength = Vector2.Distance(start, end);
        } else
        {
            journeyLength = Vector2.Distance(end, start);
        }

        // The state flips at the start of the slide, so Update moves toward the end when the
        // toggle is now off.
        m_bOn = !m_bOn;
        return true;
    }

    void Update()
    {
        if (m_bSwitching)
        {
            // At speed 10 over 0.75 units, the slide takes 0.075 s. Lerp clamps the fraction, so
            // the knob lands exactly on its target and the x check stops the slide.
            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            if (!m_bOn)
            {
                m_switchTransform.position = Vector2.Lerp(start, end, fracJourney);
                if (m_switchTransform.position.x >= end.x)
                {
                    m_bSwitching = false;
                }
            }
            else
            {
                m_switchTransform.position = Vector2.Lerp(end, start, fracJourney);
                if (m_switchTransform.position.x <= start.x)
                {
                    m_bSwitching = false;
                }
            }
        }
    }
}
