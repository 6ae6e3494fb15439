/*
 * Handles what the player does with objects touching its trigger: collecting coins, wall jumping,
 * grabbing a throwable object and hanging from a pendulum. OnTriggerStay starts a grab or a hang
 * while Use is held. Update then pulls a grabbed object into the hold pose, or lets the pivot
 * swing back when nothing is held, and a later Use press throws the object or lets go of the hang.
 * grabbedObj is the shared state: Grab and Hang set it, Throw and ReleaseHang clear it, and its
 * tag picks which release runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontColliderMotor : MonoBehaviour {

    [HideInInspector]
    public Transform grabbedObj;
    PlayerMotor playerMotorScript;
    GManager gameManagerScript;
     public Vector3 throwForce = new Vector3(0, 5, 7);
     float colliderTimeUsed;
  
     Quaternion tmpRotation;

     Transform grabPivot,grabObj,pendulumRight;
     AudioSource audioSource;
     public AudioClip wallJumpCLip;
     public GameObject magnetParticle,leftHandParticle,rightHandParticle;

     public AudioSource magnetAudioSource; 
     Animator animator;
     ETCButton etcJumpButton;

     Collider other;

	// Use this for initialization
	void Start () {
        gameManagerScript = GameObject.FindWithTag("GameManager").GetComponent<GManager>();

        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        playerMotorScript = GetComponent<PlayerMotor>();

        grabPivot = transform.Find("GrabPivot");
        grabObj= grabPivot.transform.Find("GrabObj");
	}
	
	// Update is called once per frame
	void Update () {
        // Waiting 0.2 seconds after colliderTimeUsed keeps the same held Use press that started a
        // grab or hang from ending it at once.
        if(ETCInput.GetButton("Use"))
            if(grabbedObj!=null)
                if(Time.time > colliderTimeUsed + .2f)
                    if(grabbedObj.tag=="Grab"){
                        Throw();
                        return;
                    }else if(grabbedObj.tag=="Hang"){
                        ReleaseHang();
                        return;
                    }   
        if(grabbedObj!=null && grabbedObj.tag=="Grab"){
                animator.SetBool("Grab", true);  
                
                // The pivot's x angle steps down 10 degrees per frame, from 350 through 340 and so
                // on to 280. That is seven steps, and each one carries the object to GrabObj and
                // turns it toward the player's facing.
                if(grabPivot.transform.localEulerAngles.x>280){
                    Debug.Log("Moving Pivot");
                    grabPivot.transform.localEulerAngles=new Vector3(grabPivot.transform.localEulerAngles.x -10,0,0);
                    grabbedObj.position =grabObj.position;
                    Quaternion rotation = Quaternion.Slerp(grabbedObj.transform.rotation,
                                                            transform.rotation, 
                                                            Time.deltaTime * 10.0f);
                    grabbedObj.transform.rotation = rotation;                    

                    // When the swing ends, a FixedJoint locks the object to the player's body.
                    // Throw destroys this joint later. Once the angle is at 280 the outer check
                    // fails, so the joint is added once per grab.
                    if(grabPivot.transform.localEulerAngles.x<=280){
                        Debug.Log("LIMIT REACHED");
                        grabbedObj.transform.rotation = transform.rotation;
                        
                        FixedJoint fixedJoint = grabbedObj.gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint;
                        fixedJoint.connectedBody = this.GetComponent<Rigidbody>();
                        
                    }
                }           
        }else{
            animator.SetBool("Grab", false);
            // With nothing held, the pivot climbs back 10 degrees per frame until it reaches 350,
            // ready for the next grab.
            if(grabPivot.transform.localEulerAngles.x<350){
                float rot = grabPivot.transform.localEulerAngles.x+10;
                grabPivot.transform.localEulerAngles = new Vector3(rot,0,0);
            }
        }
	}

    public void Jump(){

    }

    void OnTriggerStay(Collider other){
        this.other=other;
        if(other.tag =="Coin"){
            if(!other.GetComponent<CoinScript>().collected){
                other.GetComponent<CoinScript>().collected = true;
                gameManagerScript.AddCoin();
            }
        }
        if(ETCInput.GetButton("Jump")){
            Debug.Log("2222");
            // A wall jump requires the player to be airborne, falling no faster than 15 units per
            // second, and holding nothing.
            if(other.tag=="Wall" && GetComponent<Rigidbody>().velocity.y > -15f && !playerMotorScript.grounded &&  grabbedObj==null){
                 Debug.Log("Jump");
                 playerMotorScript.WallJump();
                playerMotorScript.playerState=PlayerMotor.state.walljump;
            animator.Play("WallJump",0,0f);
            
                audioSource.PlayOneShot(wallJumpCLip); 
            }
        }
        
        if(ETCInput.GetButton("Use")){
            if(other.tag=="Grab" && grabbedObj==null){
                Grab(other.transform);

                magnetParticle.SetActive(true);
                leftHandParticle.SetActive(true);
                rightHandParticle.SetActive(true);
                magnetAudioSource.enabled=true;

            }
            if(other.tag=="Hang" && grabbedObj==null){
                 Hang(other.transform);
            }
        }
    }  
    
    void Grab(Transform obj){
        grabbedObj=obj;
        colliderTimeUsed=Time.time;
        // Collisions stay off while the object is carried; Throw turns them back on.
        obj.GetComponent<Rigidbody>().detectCollisions=false;
    }
    void Hang(Transform obj){
        grabbedObj=obj;
        colliderTimeUsed=Time.time;

        playerMotorScript.playerState=PlayerMotor.state.hanged;

        // Parenting to the bar makes the player swing with the pendulum. Gravity is turned off and
        // the body is put to sleep so physics leaves it in place.
        transform.SetParent(obj);
        obj.parent.GetComponent<PendulumScript>().active=true;
        transform.rotation = transform.parent.rotation;
        transform.localPosition = new Vector3(0,obj.Find("Left").transform.localPosition.y,0);
        pendulumRight = obj.Find("Right").transform;

        Rigidbody rb = GetComponent<Rigidbody>();
        rb.useGravity=false;
        rb.velocity=Vector3.zero;
        rb.angularVelocity=Vector3.zero;
        rb.Sleep();

        tmpRotation = transform.rotation;
        
    }
    void ReleaseHang(){
        PendulumScript p = grabbedObj.transform.parent.GetComponent<PendulumScript>();
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.useGravity=true;
        rb.WakeUp();

        p.active=false;
        
        Vector3 dir = pendulumRight.position-transform.position;
        dir=dir.normalized;

        transform.rotation=tmpRotation;
        transform.parent=null;

        // The launch points at the bar's Right point, with a velocity change of five times
        // currentSpeedZ. For example, a swing speed of 2 gives 10, so a faster swing throws the
        // player farther.
        rb.AddForce(dir * p.currentSpeedZ *5,ForceMode.VelocityChange);



        grabbedObj=null;
    }
    public void Throw(){
      
            Destroy(grabbedObj.GetComponent<FixedJoint>());
            Rigidbody rdbd = grabbedObj.GetComponent<Rigidbody>();
            rdbd.detectCollisions = true;
            // throwForce is added in the object's own axes as an instant velocity change. With the
            // default value, the object gains 5 upward and 7 forward.
            rdbd.AddRelativeForce(throwForce, ForceMode.VelocityChange);
            rdbd.AddRelativeTorque(new Vector3(200,0,0), ForceMode.Force);

            grabbedObj = null;

            magnetParticle.SetActive(false);
            leftHandParticle.SetActive(false);
            rightHandParticle.SetActive(false);
            magnetAudioSource.enabled=false;
        
    }
 
    void FixedUpdate(){
    }
}
