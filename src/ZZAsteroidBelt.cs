using UnityEngine;

public class ZZAsteroidBelt : MonoBehaviour
{
	// When an asteroid leaves the asteroid belt, we recycle it
	void OnTriggerExit(Collider other)
	{
		// Only objects named exactly "MenuAsteroid" are recycled; anything else leaving the
		// trigger is ignored.
		if (other.name == "MenuAsteroid")
		{
			// Moves the asteroid 14000 units along the belt's right axis, which is opposite to its
			// -400 drift force, so it re-enters from the far side.
			other.GetComponent<ZZAsteroidMenu>().InitializeAsteroid(transform.right * 14000f);
		}
	}
}
