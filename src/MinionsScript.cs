/*
 * Moves a minion by alternating one second idle with one second walking after a hop in a random
 * direction, timed by machineTimer. A fast grab-tagged object stuns it into the damaged state,
 * switches its collider off for a second and opens a dialog with its lines. A damaged minion is
 * kicked away by a player in frontJump; any other player contact deals 25 damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinionsScript : MonoBehaviour {

    Rigidbody rigid;
    public PhysicMaterial physicsNormal,physicsBouncing;
    public enum state {idle,walking,chasing,attacking,damaged,kicked};
    public state minionState=state.idle;
    Animator animator;
    float machineTimer;
    Vector3 toPosition;
    GManager gameManagerScript;
    public List<string> txt = new List<string>();
	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GManager>();
        
	}
	
	// Update is called once per frame
	void Update () {
		 switch(minionState){
            case state.idle:
                machineTimer+=Time.deltaTime;
                
                if(machineTimer>1){
                    animator.SetInteger("Anim",1);
                    minionState = state.walking;
                    machineTimer=0;
                    // The target is offset up to 6 units in x and z. dir reduces to that offset,
                    // and LookAt faces the same point measured from the current position.
                    toPosition = new Vector3(Random.Range(-6f,6f),0,Random.Range(-6f,6f));
                    Vector3 dir = transform.position + toPosition - transform.position;
                    transform.LookAt(toPosition + transform.position);
                    dir = dir.normalized;
                    // Both forces are added in a single Update call with ForceMode.Force, so the
                    // hop's size depends on the rigidbody's mass and the physics step.
                    rigid.AddForce(Vector3.up * 100,ForceMode.Force);
                    rigid.AddForce(dir*300,ForceMode.Force);
                }
                
                
                break;
            case state.walking:
                machineTimer+=Time.deltaTime;
                if(machineTimer>1){
                    
                    animator.SetInteger("Anim",0);
                    minionState = state.idle;
                    machineTimer=0;

                }
                
                
                break;
            
        }
        
	}

    void OnTriggerEnter(Collider collider){
        if(collider.transform.tag == "Grab"){
            GetComponent<AudioSource>().Play();
            // Only an object moving faster than 7 units per second stuns the minion; slower
            // contact just plays the sound.
            if(collider.GetComponent<Rigidbody>().velocity.magnitude>7){
                rigid.velocity=Vector3.zero;
                rigid.AddForce(Vector3.up * 300, ForceMode.Force);
                GetComponent<SphereCollider>().material = physicsBouncing;
                GetComponent<SphereCollider>().enabled=false;
                Invoke("EnableCollider",1);
                minionState = state.damaged;
                gameManagerScript.ShowSignText(txt, Camera.main.transform);
            }
        }else
        if(collider.transform.tag == "Player"){
            if(collider.transform.GetComponent<PlayerMotor>().playerState == PlayerMotor.state.frontJump && minionState == state.damaged){
                GetComponent<AudioSource>().Play();
                rigid.velocity=Vector3.zero;
                rigid.constraints=RigidbodyConstraints.None;
                Vector3 vel = collider.transform.GetComponent<PlayerMotor>().rigidBody.velocity;
                // Only the player's horizontal velocity drives the kick, scaled by 30, with a
                // fixed upward push and spin. Clearing the constraints lets the minion tumble
                // freely.
                vel = new Vector3(vel.x,0,vel.z);
                rigid.AddForce(vel * 30,ForceMode.Force);
                rigid.AddForce(Vector3.up * 300, ForceMode.Force);
                rigid.AddTorque(new Vector3(100,100,100),ForceMode.Force);
                GetComponent<SphereCollider>().material = physicsBouncing;
            }else{
                collider.GetComponent<PlayerMotor>().DealDamage(25);
            }
        }
    }

    void EnableCollider(){
        GetComponent<SphereCollider>().enabled=true;
    }
}
