using UnityEngine;

/// <summary>
/// Empty behaviour with no state or logic.
/// </summary>
public class Test : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		
	}
}
