/*
 * Dims the first child's sprite to half alpha while pressed and opens the dashboard through
 * OpenFeintFacade on click.
 */
using UnityEngine;

public class OpenFeintButton : MonoBehaviour {

    private UISprite sprite;
    void Awake()
    {
    }
	void Start () {
        // The sprite must sit on the first child.
        sprite = transform.GetChild(0).GetComponent<UISprite>();
	}
	
	void OnPress (bool isDown) {
        if (isDown)
            sprite.color = new Color(255,255,255,0.5f);
        else
            sprite.color = new Color(255, 255, 255, 1f);
	}
    void OnClick()
    {
        OpenFeintFacade.OpenDashboard();
    }
    
}
