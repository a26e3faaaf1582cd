/*
 * Colors a wall sprite by which of two players should see it. SetVisibility assigns the wall to
 * exactly one player and moves it to the matching named layer. After that, MakeInvisible tints it
 * with that player's color. MakeVisible, which Start also calls, paints it black or white.
 */
using UnityEngine;

public class WallController: MonoBehaviour {
    public bool m_displayToVisiblePlayer= true;
    public bool m_displayToInvisiblePlayer= true;

	void Start () {
        this.GetComponent<SpriteRenderer>().sortingLayerName= "wall_sort_layer";

        MakeVisible();
    }
	
    public void SetVisibility(bool bVisible) {
        if (bVisible) {
            m_displayToVisiblePlayer = true;
            m_displayToInvisiblePlayer = false;
            this.transform.gameObject.layer = LayerMask.NameToLayer("Visible Wall Layer");
        }
        else {
            m_displayToVisiblePlayer = false;
            m_displayToInvisiblePlayer = true;
            this.transform.gameObject.layer = LayerMask.NameToLayer("Invisible Wall Layer");
        }
    }

    public void MakeInvisible(Color invisiblePlayerColor, Color visiblePlayerColor) {
        // Walls shown to both players keep their current color. Both flags start true, so this
        // holds until SetVisibility runs.
        if (m_displayToInvisiblePlayer && m_displayToVisiblePlayer) {
            return;
        }
        
        if(m_displayToInvisiblePlayer) {
            this.GetComponent<SpriteRenderer>().color= invisiblePlayerColor;
        }
        else {
            this.GetComponent<SpriteRenderer>().color= visiblePlayerColor;
        }
    }

    public void MakeVisible() {
        // A wall shown to both players counts as shown to the visible player, so it turns black.
        if(m_displayToVisiblePlayer) {
            this.GetComponent<SpriteRenderer>().color= Color.black;
        }
        else {
            this.GetComponent<SpriteRenderer>().color= Color.white;
        }
    }
}
