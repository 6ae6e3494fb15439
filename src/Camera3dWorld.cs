/*
 * Makes the camera follow the object tagged Player, easing both its position and its rotation. The
 * 3D view uses a higher offset and a slower follow; the 2D view uses a lower offset and a follow
 * four times as fast, chosen by the player's view2d flag. SnapCamera overrides following by easing
 * toward a given transform, freezing game time and lowering the volume, until ReleaseCamera
 * restores all three.
 */
using UnityEngine;

public class Camera3dWorld : MonoBehaviour {

    public Vector3 camera3dOffset = new Vector3(0,18,-20);
    public Vector3 camera2dOffset = new Vector3(0,10,-15);

    private Transform target;
    public float moveSpeed = 5.0f;
    public float rotationSpeed = 5f;
    private PlayerMotor playerMotorScript;
    private Vector3 cameraPos;
    public LayerMask rayMask;

    private Transform snapCamera;

    private AudioSource audioSource;
// Use this for initialization
    void Start () {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        playerMotorScript = target.GetComponent<PlayerMotor>();
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        if(snapCamera==null){
        if(playerMotorScript.view2d==false){
            Set3dPosition();  
            Set3dRotation();
        }else{
            Set2dPosition(); 
            Set2dRotation();
        }
        }else{
            // The blend is a fixed 0.1 per frame with no deltaTime, so the snap keeps moving while
            // Time.timeScale is 0.
            transform.position=Vector3.Slerp(transform.position, snapCamera.position,.1f);
            transform.rotation=Quaternion.Slerp(transform.rotation, snapCamera.rotation,.1f);
        }
	}
    public void SnapCamera(Transform t){
        Time.timeScale=0;
        snapCamera=t;
        audioSource.volume=.2f;
    }
    public void ReleaseCamera(){
        Time.timeScale=1;
        snapCamera=null;
        audioSource.volume=1f;
    }
    private void Set3dRotation(){
        Quaternion rotation = Quaternion.LookRotation(target.position -transform.position);
        transform.rotation = Quaternion.Slerp (transform.rotation, rotation,rotationSpeed * Time.deltaTime);
    }
    private void Set3dPosition(){
        cameraPos = target.position;
        cameraPos += camera3dOffset;
        transform.position = Vector3.Slerp(transform.position, cameraPos,moveSpeed*Time.deltaTime);
    }
    private void Set2dPosition(){
        cameraPos = target.position;
        cameraPos += camera2dOffset;
        transform.position = Vector3.Slerp(transform.position, cameraPos,moveSpeed*4*Time.deltaTime);
    }
    private void Set2dRotation(){
        Quaternion rotation = Quaternion.LookRotation(target.position -transform.position);
        // Zeroing the y component strips most of the turn about the vertical axis, so the 2D
        // camera tilts toward the target without swinging sideways.
        rotation.y = 0;
        transform.rotation = Quaternion.Slerp (transform.rotation, rotation,rotationSpeed * Time.deltaTime);
    }
}
