/*
 * Moves a crushing box in a loop: it speeds toward a child point named AttackDestination, hits,
 * waits, returns to its start, waits again and repeats. Update switches on boxState. The none
 * state is a pause that lasts until a Rewind or Idle callback, scheduled two seconds ahead, sets
 * the next state. moveStep is the current speed for both the attack and the return, and it is
 * reset to zero on each arrival.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BadBox : MonoBehaviour
{
    private Vector3 originalPos;
    private Vector3 destinationPos;

    [HideInInspector]
    public bool damageDetected;
    [HideInInspector]
    public bool playerDetected;

    private float moveStep;
    private PerlinShake cameraShakeScript;

    public State boxState = State.idle;
    public enum State{
        none,
        idle, attack,  killing, groundhit, rewind
    }
    public bool loopAttack = true;
    public float increaseStep=1f;
    // Use this for initialization
    void Start()
    {
        originalPos = transform.position;
        destinationPos = transform.Find("AttackDestination").position;
        cameraShakeScript = GameObject.FindWithTag("CameraShake").GetComponent<PerlinShake>();
    }

    // Update is called once per frame
    void Update()
    {

        switch (boxState)
        {
            case State.idle:
                if (playerDetected)
                {
                    boxState = State.attack;
                }

                if (loopAttack)
                {
                    boxState = State.attack;
                }

                break;
            case State.attack:
                // Speed grows by increaseStep every frame, so the drop accelerates. With
                // increaseStep 1, moveStep is n on frame n, and the box moves n units per second.
                moveStep += increaseStep;
                transform.position = Vector3.MoveTowards(transform.position, destinationPos, Time.deltaTime * moveStep);

                if (Vector3.Distance(transform.position, destinationPos) < 0.5f)
                {
                    boxState = State.groundhit;
                    moveStep = 0;

                    //SOUND
                    GetComponent<AudioSource>().Play();
                }
                break;
            case State.groundhit:
                // The state switches to none at once, so this branch runs for one frame and
                // schedules a single Rewind and a single shake.
                Invoke("Rewind",2);
                boxState = State.none;
                
                cameraShakeScript.test = true;
                break;
           
            case State.rewind:
                // The return speed climbs by half a step per frame and stops growing once it
                // reaches 4. With increaseStep 1 it goes 0.5, 1, 1.5 and so on up to 4.
                if (moveStep < 4)
                {
                    moveStep += increaseStep / 2;
                }
                transform.position = Vector3.MoveTowards(transform.position, originalPos, Time.deltaTime * moveStep);

                if (Vector3.Distance(transform.position, originalPos) < 0.5f)
                {
                    boxState = State.none;
                    Invoke("Idle",2);
                    moveStep = 0;
                }
                break;
            case State.killing:

                break;
        }

    }

    void Rewind(){
        boxState = State.rewind;
    }

    void Idle(){
        boxState = State.idle;
    }

}
