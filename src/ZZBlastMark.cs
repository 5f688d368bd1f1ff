/*
 * Places a blast mark 0.1 units off a contact point along its normal, turned to face that point.
 */
using UnityEngine;

public class ZZBlastMark : MonoBehaviour {

    Transform theTransform;

    void Awake()
    {
        theTransform = transform;
    }
    public void InitBlastMark(ContactPoint c)
    {
        theTransform.position = c.point + (c.normal.normalized * 0.1f);
        theTransform.LookAt(c.point);
    }
}
