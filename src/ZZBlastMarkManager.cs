/*
 * For each collision that has contacts, spawns a blast mark under this object at the first contact
 * point and keeps the spawned object in a list. The list is created in Start, so marks can only be
 * added after Start.
 */
using UnityEngine;
using System.Collections;
public class ZZBlastMarkManager : MonoBehaviour {
    ArrayList BlastMarks;
    public GameObject BlastMarkPrefab;

    Transform theTransform;

    void Awake()
    {
        theTransform = transform;
    }
	// Use this for initialization
	void Start ()
    {
        BlastMarks = new ArrayList();
	}
	
	public void AddBlastMarker (Collision c)
    {
        if (c.contacts.Length > 0)
        {
            GameObject t = Utils.InstantiatePrefab(BlastMarkPrefab, theTransform);
            t.GetComponent<ZZBlastMark>().InitBlastMark(c.contacts[0]);
            BlastMarks.Add(t);
        }
	}
 
}
