/*
 * Handles a hit on a brick. The first hit swaps the visible mesh, plays the jump animation and,
 * when a drop prefab is set, spawns it at the child point named Spawn. The sound plays on every
 * hit.
 */
using UnityEngine;

public class BrickScript : MonoBehaviour {

    public Mesh activeBrick,usedHappy,usedAngry;

    public GameObject dropObj;
    public GameObject hitParticle;
    public Transform brickTransform;
    /// <summary>
    /// Cleared after the first HitBrick, so later hits only replay the sound.
    /// </summary>
    private bool active=true;
    public Animator animator;
    AudioSource audioSource;
    public AudioClip brickClip;
	// Use this for initialization
	void Start () {
         animator = brickTransform.GetComponent<Animator>();
         audioSource=GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void HitBrick(){
        audioSource.PlayOneShot(brickClip);
        if(active){
            if(dropObj!=null){
                ChangeHappy();
                Vector3 dp = transform.Find("Spawn").transform.position;
                Instantiate(dropObj,dp,transform.rotation);
            }else{
                ChangeAngry();
            }
            active=false;
        }
    }

    public void ActivateBrick(){
        brickTransform.GetComponent<MeshFilter>().mesh = activeBrick;
    }
    public void ChangeRamdom(){
    }
    public void ChangeHappy(){
        brickTransform.GetComponent<MeshFilter>().mesh = usedHappy;
        animator.Play ("BrickJump");
    }
    public void ChangeAngry(){
        brickTransform.GetComponent<MeshFilter>().mesh = usedAngry;
        animator.Play ("BrickJump");
    }
}
