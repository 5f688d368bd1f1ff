using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component does nothing.
/// </summary>
public class tb_splashScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
