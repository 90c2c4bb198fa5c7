using UnityEngine;

public class SkyDome : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // The sky turns very slowly, about 0.01 degrees per second.
	    transform.Rotate(Vector3.up, -0.01f * Time.deltaTime);
	}
}
