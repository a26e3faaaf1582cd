/*
 * Handles a sprite that destroys any bullet-tagged object it touches. On touching the object
 * passed to SetTarget, it calls that object's PlayerController.Freeze and destroys itself.
 * SetColor starts a repeating 0.1-second UpdateColor call that fades the sprite from black to the
 * given color.
 */
using UnityEngine;

public class SheepScript : MonoBehaviour {

    private float m_attackSpeed = 1.0f;
    private float m_colorChange;
    private Color m_targetColor;
    private SpriteRenderer m_spriteRenderer;
    private float m_timeSinceLastAttack;

    private GameObject m_target;

    void Awake() {
        m_spriteRenderer = GetComponent<SpriteRenderer>();

		m_timeSinceLastAttack= m_attackSpeed;
    }

	void Update () {
		m_timeSinceLastAttack += Time.deltaTime;
    }

    void OnDisable() {
        GameObject.Destroy (this.gameObject);
    }

    /// <summary>
    /// The target must carry a PlayerController, because the collision handler fetches it without a
    /// null check.
    /// </summary>
    public void SetTarget(GameObject target) {
        m_target = target;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "bullet") {
            GameObject.Destroy(coll.gameObject);
        }
        if (coll.gameObject == m_target) {
            m_target.GetComponent<PlayerController>().Freeze();
            GameObject.Destroy(this.gameObject);
        }
    }

    void SetColor(Color color) {
        m_targetColor= color;

        InvokeRepeating("UpdateColor", 0.1f, 0.1f);
    }

    /// <summary>
    /// Each call moves the blend 0.1 further toward the target color. After about ten calls,
    /// roughly one second, it passes 1. CancelInvoke then stops every pending invoke on this
    /// script, and the exact target color is set.
    /// </summary>
    void UpdateColor() {
        this.m_spriteRenderer.color = Color.Lerp(Color.black, m_targetColor, m_colorChange);
        m_colorChange += 0.1f;
        if (m_colorChange> 1.0f) {
            CancelInvoke();
            this.m_spriteRenderer.color = this.m_targetColor;
        }
    }
}
