using UnityEngine;

public class BoxTreasure : MonoBehaviour {

    public PlayerMotor playerMotorScript;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other){
       // A brick only counts when it sits above this trigger, so it is struck from below. The
       // player then gets the brick impulse.
       if(other.tag == "Brick" && transform.position.y < other.transform.position.y ) {
            other.GetComponent<BrickScript>().HitBrick();
            playerMotorScript.BrickImpulse();
        }
    }
}
