using UnityEngine;

public class BoxRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The fixed step is not scaled by deltaTime, so spin speed follows the frame rate.
		transform.Rotate(new Vector3(0f,0.3f,0.3f));
	}
}
