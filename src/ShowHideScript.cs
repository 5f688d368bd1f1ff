/*
 * Shrinks this object to zero scale or grows it back to the local scale it had in Awake. Either
 * change happens at once or through an iTween local scale tween lasting m_growTime seconds.
 */
using UnityEngine;

public class ShowHideScript : MonoBehaviour 
{
	public float m_growTime = .5f;
    private Transform m_trans;
    private Vector3 m_baseScale;

    void Awake()
    {
        m_trans = gameObject.transform;
        // Show always restores this captured scale, so scale changes made elsewhere after Awake
        // are not kept.
        m_baseScale = m_trans.localScale;
    }

    public void Hide(bool immediate = false)
    {
        if (immediate)
        {
            m_trans.localScale = Vector3.zero;
            return;
        }
        
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", 0f,
            "y", 0f,
            "z", 0f,
            "time", m_growTime,
            "islocal", true
        ));
    }

    public void Show(bool immediate = false)
    {
        if (immediate)
        {
            m_trans.localScale = m_baseScale;
            return;
        }
        
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", m_baseScale.x,
            "y", m_baseScale.y,
            "z", m_baseScale.z,
            "time", m_growTime,
            "islocal", true
        ));
    }
}
