using UnityEngine;

public class BoxCollision : MonoBehaviour {

	/// <summary>
	/// Only Brick-tagged objects are hit, and they must carry a BrickScript.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
        if(collision.transform.tag=="Brick")
            collision.transform.GetComponent<BrickScript>().HitBrick();
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
