using UnityEngine;

public class BoxSpikes : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other){
        if(other.tag=="Player"){
            // 25 damage per entry. Staying inside the spikes does not repeat it.
            other.GetComponent<PlayerMotor>().DealDamage(25);
        }
    }
}
