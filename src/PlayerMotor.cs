/*
 * Moves a Rigidbody character from ETCInput axes and buttons, taken relative to the main camera's
 * yaw. Update reads input and handles falling below y −10, the run boost, the normal jump and the
 * front jump. FixedUpdate applies movement, turning and friction, updates the animator, casts
 * ground rays and handles slope sliding. playerState decides which forces apply, and
 * jumpTimer/onJump briefly block re-jumping and state resets after a jump. Damage starts a timed
 * window that pulses the rim color and toggles Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayerMotor : MonoBehaviour
{
    //Manages the player movement and animations, jumping, falling and interaction.

    public enum state
    {
        idle,
        walljump,
        frontJump,
        frontSlide,
        hanged
    }

    /// <summary>
    /// Only idle lets FixedUpdate steer and turn. frontJump and frontSlide drop back to idle once
    /// speed falls below 2 on a shallow slope. walljump drops back on ground contact 0.5 s after
    /// the jump. hanged drops back on any solid ground hit.
    /// </summary>
    public state playerState;

    /// <summary>
    /// When set, the vertical axis is ignored, so input only moves along the camera's right vector.
    /// </summary>
    public bool view2d;

    public Vector3 jumpForce = new Vector3(0, 13, 0);
    public Vector3 frontJumpForce = new Vector3(0, 13, 15);
    public Vector3 brickForce = new Vector3(0, -8, 0);
    public Vector3 wallJumpForce = new Vector3(0, 15, 10);

    Transform camTransform;

    Quaternion camAngle;
    Vector3 screenVertical;
    Vector3 screenHorizontal;

    Vector3 moveWorldDirection;
    Vector3 moveOffsetPos;
    Vector3 originalPos;
    float moveDistance;
    float velocityMagnitude;
    float jumpTimer;
    /// <summary>
    /// The current speed cap, switched between maxSpeedNormal and maxSpeedBoost in Update. The
    /// front jump needs more than half of it, and slope sliding is capped at four times it.
    /// </summary>
    float maxSpeed;

    public float maxSpeedNormal;
    public float maxSpeedBoost;

    public float acceleration;
    public float airAcceleration;
    public float turnSpeed;
    public float airTurnSpeed;
    public float runFriction;
    public float slideFriction;
    public float airFriction;
    public float slideDelay = 1f;
    public float runSpeedDelay = 1f;

    [HideInInspector]
    public Rigidbody rigidBody;

    /// <summary>
    /// Each child of rayFloor is a starting point for one downward ground ray, tried in child
    /// order.
    /// </summary>
    Transform[] rayObjs;
    float slopeAngle;
    public float maxSlopeAngle;

    Animator animator;
    [HideInInspector]
    public bool grounded;

    bool onJump;
    float slideTime;
    float runSpeedTime;

    AudioSource audioSource;

    public AudioClip jumpClip;
    public AudioClip frontJumpClip;
    public AudioClip groundHit;
    public AudioClip footStep;
    public AudioClip damageClip;

    HealthBar healthBarScript;
    GManager gameManagerScript;
    bool onDamage;
    public SkinnedMeshRenderer meshRenderer;
    public Color dmgColor;
    public int blessingTime = 3;
    public int flickerRepeat = 5;
    Color initColor;
    bool changeValue;
    float flickerFrames;
    int flickerCycles;
    public ParticleSystem smokeParticle;
    public ParticleSystem dmgParticles;

    // Use this for initialization
    void Start()
    {
        //Setting component properties
        camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        healthBarScript = GameObject.Find("HealthBar").GetComponent<HealthBar>();
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GManager>();

        initColor = meshRenderer.material.GetColor("_RimColor");
        originalPos = transform.position;

        // Start needs a child named rayFloor. Without it, Find returns null and the loop cannot
        // run.
        Transform rayFloor = transform.Find("rayFloor");
        rayObjs = new Transform[rayFloor.childCount];
        for (int i = 0; i < rayObjs.Length; i++)
        {
            rayObjs[i] = rayFloor.GetChild(i);
        }


    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Sign" && other.GetComponent<SignScript>().available)
        {
            //the sign Script holds the strings that we want to show on screen
            gameManagerScript.ShowSignText(other.GetComponent<SignScript>().txt, other.transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Gets the camera angle to adapt the movement to the view.
        camAngle = Quaternion.Euler(0, camTransform.eulerAngles.y, 0);
        screenVertical = camAngle * Vector3.forward;
        screenHorizontal = camAngle * Vector3.right;
        float vertical = 0;
        if (!view2d)
            vertical = ETCInput.GetAxis("Vertical");
        float horizontal = ETCInput.GetAxis("Horizontal");

        if (transform.position.y < -10)
        {
            // The respawn below always happens, but the 50 damage is skipped if the damage window
            // is still open. A held object is thrown before the character is moved back to its
            // spawn point.
            DealDamage(50);
            FrontColliderMotor movScript = GetComponent<FrontColliderMotor>();
            if (movScript.grabbedObj != null)
            {
                movScript.Throw();
            }
            transform.position = originalPos;
            playerState = state.idle;
            animator.SetBool("FrontJump", false);
            animator.SetBool("Grab", false);

        }
       
        //moveDirection of player in respect to camera
        moveWorldDirection = (screenVertical * vertical) + (screenHorizontal * horizontal);

        // onJump stays set for 0.2 s after jumpTimer. While it is set, Jump cannot fire again and
        // SlopeSlide skips its downward push.
        if (onJump && jumpTimer + 0.2f < Time.time)
        {
            onJump = false;
        }

        if (onDamage)
        {
            ShowDamageColor();
            FlickerEffect();
        }

        if (grounded)
        {
            //run speed boost
            if ((ETCInput.GetButton("Use")) && (playerState == state.idle))
            {

                if (runSpeedTime < runSpeedDelay)
                {
                    runSpeedTime += Time.deltaTime;
                }
            }
            else
            {
                animator.SetBool("CrazyRun", false);
                maxSpeed = maxSpeedNormal;
                runSpeedTime = 0;
            }

            if (runSpeedTime > runSpeedDelay)
            {

                animator.SetBool("CrazyRun", true);
                maxSpeed = maxSpeedBoost;
            }

            // Smoke needs speed more than 1 above the normal cap, which only the boost or sliding
            // reaches.
            if(velocityMagnitude > maxSpeedNormal + 1)
            {
                smokeParticle.enableEmission = true;
            }
            else
            {
                smokeParticle.enableEmission = false;
            }

            //normal jump
            if (ETCInput.GetButton("Jump") && (playerState == state.idle) && (!onJump))
            {
                Debug.Log("1111");
                Jump(jumpForce);
                // Returning ends this frame's Update, so the front-jump check below cannot also
                // fire.
                return;
            }
            // While grounded in frontJump, pressing FrontJump cancels back to idle. It returns
            // straight away so the check below does not start a new front jump this frame.
            if (ETCInput.GetButton("FrontJump") && (playerState == state.frontJump))
            {
                playerState = state.idle;
                animator.SetBool("FrontJump", false);
                return;
            }
        }
        else
        {
            smokeParticle.enableEmission = false;
        }
        //Midair Jump
        if (ETCInput.GetButton("FrontJump"))
        {
            // The front jump works on the ground or in the air, but needs more than half the
            // current cap. For example, with maxSpeed 8 it needs speed above 4.
            if ((playerState == state.idle) && (velocityMagnitude > maxSpeed / 2))
            {
                FrontJump();
            }
        }
    }

    /// <summary>
    /// The order matters. Friction may switch the state back to idle, and GroundCheck sets the
    /// slopeAngle that the slope test right after reads.
    /// </summary>
    void FixedUpdate()
    {
        //velocity calculations for rigidbody
        if (playerState == state.idle)
        {
            CalculateMove();
            CalculateRotation();

        }
        CalculateFriction();
        AnimateCharacter();
        GroundCheck();

        if (slopeAngle > maxSlopeAngle)
        {
            SlopeSlide();
        }
    }

    void CalculateFriction()
    {
        //checks the player state to select the right kind of friction
        Vector3 velocity = rigidBody.velocity;
        // Friction acts only on the horizontal copy, while velocityMagnitude uses the full
        // velocity including vertical speed.
        velocity.y = 0;
        velocityMagnitude = rigidBody.velocity.magnitude;
        switch (playerState)
        {
            case state.idle:
                

                // Each step removes runFriction·dt of horizontal speed. With runFriction 5 and a
                // 0.02 s step, that is 10% per step. Inside FixedUpdate, Time.deltaTime returns
                // the fixed step.
                rigidBody.AddForce((velocity * -1) * runFriction * Time.deltaTime, ForceMode.VelocityChange);

                break;
            case state.frontJump:
                
                if (grounded)
                {
                    rigidBody.AddForce((velocity * -1) * slideFriction * Time.deltaTime, ForceMode.VelocityChange);
                }

                if ((velocityMagnitude < 2) && (slopeAngle < maxSlopeAngle))
                {
                    playerState = state.idle;
                    animator.SetBool("FrontJump", false);
                }
                break;
            case state.frontSlide:
                
                if (grounded)
                {
                    // A front slide uses twice the slide friction of a front jump.
                    rigidBody.AddForce((velocity * -1) * slideFriction * 2f * Time.deltaTime, ForceMode.VelocityChange);
                }

                if ((velocityMagnitude < 2) && (slopeAngle < maxSlopeAngle))
                {
                    playerState = state.idle;
                    animator.SetBool("FrontJump", false);
                }
                break;
            // A wall jump gets no friction and keeps its momentum.
            case state.walljump:
                
                break;
        }

    }

    void SlopeSlide()
    {
        //creates a downward force when on a slope, making the player slide
        Vector3 velocity = new Vector3(0, -10 * slopeAngle, 0);
        if (!onJump)
            rigidBody.AddForce(velocity, ForceMode.Force);

        Vector3 fallVelocity = rigidBody.velocity;
        if (fallVelocity.y < 0)
        {
            // Falling while not in frontSlide builds up slideTime. Once it passes slideDelay, the
            // character switches to frontSlide. When the check fails, slideTime resets.
            if ((fallVelocity.y < 10) && (playerState != state.frontSlide))
            {
                slideTime += Time.deltaTime;
                if (slideTime > slideDelay)
                {
                    FrontSlide();
                    slideTime = 0;
                }
            }
            else
            {
                slideTime = 0;
            }
            // Speed is capped at four times maxSpeed. Below that cap, a force 25 times the current
            // velocity keeps the slide speeding up.
            if (rigidBody.velocity.magnitude > maxSpeed * 4)
            {
                Vector3 cappedVelocity = rigidBody.velocity.normalized * maxSpeed * 4;
                rigidBody.velocity = cappedVelocity;
            }
            else
            {
                rigidBody.AddForce(fallVelocity * 25, ForceMode.Force);
            }
        }
    }

    void CalculateMove()
    {
        //calculates the velocity and the move direction offset by camera angle
        moveOffsetPos = transform.position + moveWorldDirection;
        // moveDir equals moveWorldDirection, so moveDistance is the input strength. Clearing y on
        // moveOffsetPos afterwards leaves only the x and z that CalculateRotation uses.
        Vector3 moveDir = moveOffsetPos - transform.position;
        moveDistance = moveDir.magnitude;
        moveOffsetPos.y = 0;

        switch (playerState)
        {
            case state.idle:
                // Zero input normalizes to a zero vector, so no force is added.
                rigidBody.AddForce(moveDir.normalized * acceleration * Time.deltaTime, ForceMode.VelocityChange);
                break;

            case state.walljump:

                rigidBody.AddForce(moveDir.normalized * airAcceleration * Time.deltaTime, ForceMode.VelocityChange);

                break;

        }

        //overall velocity cap. it's kind of funky.(prevents sliding to speed up)
        if (rigidBody.velocity.magnitude > maxSpeed)
        {

            // The check uses the full speed, but only x and z are replaced. For example, velocity
            // (6,8,0) with maxSpeed 5 becomes (3,8,0).
            Vector3 cappedVelocity = rigidBody.velocity.normalized * maxSpeed;
            rigidBody.velocity = new Vector3(cappedVelocity.x, rigidBody.velocity.y, cappedVelocity.z);
        }
    }

    void CalculateRotation()
    {
        //updates the rotation of the Character by camera angle
        Vector3 CharPos = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 rotateDir = new Vector3(moveOffsetPos.x, 0, moveOffsetPos.z) - CharPos;

        // Input shorter than 0.5 leaves the facing unchanged, so small stick movements only move
        // the character without turning it.
        if (rotateDir.magnitude < 0.5)
        {
            return;
        }
        Quaternion rotation = Quaternion.LookRotation(rotateDir);

        switch (playerState)
        {
            case state.idle:
                if (grounded)
                {
                    // turnSpeed·dt is the fraction of the remaining angle covered each step.
                    // Values at or above 1/dt turn the character instantly.
                    Quaternion testRotation = Quaternion.Slerp(transform.rotation, rotation, turnSpeed * Time.deltaTime);
                    rigidBody.MoveRotation(testRotation);
                }
                else
                {
                    Quaternion testRotation = Quaternion.Slerp(transform.rotation, rotation, airTurnSpeed * Time.deltaTime);
                    rigidBody.MoveRotation(testRotation);
                }

                break;

            case state.frontJump:

                Quaternion rot = Quaternion.Slerp(transform.rotation, rotation, (airTurnSpeed / 4) * Time.deltaTime);
                rigidBody.MoveRotation(rot);

                break;
        }

    }

    void AnimateCharacter()
    {
        //Updates the animator component according to the player's states
        if (animator)
        {
            animator.SetFloat("MoveDistance", moveDistance);
            animator.SetBool("Grounded", grounded);
            animator.SetFloat("VelocityY", GetComponent<Rigidbody>().velocity.y);
        }
    }

    /// <summary>
    /// The first ray that hits a solid collider within 0.5 sets grounded and stops the loop.
    /// Trigger hits still set slopeAngle but keep searching. With no hit at all, the character is
    /// airborne on a flat slope.
    /// </summary>
    void GroundCheck()
    {
        //Shoots a ray to detect if the player is on the ground
        foreach (Transform rayObj in rayObjs)
        {
            RaycastHit hit;
            if (Physics.Raycast(rayObj.position, Vector3.down, out hit, 0.5f))
            {
                if (hit.transform.tag == "MovingPlatform")
                {
                    // A moving platform adds ten times its velocity times the step. For a platform
                    // moving at 2 with a 0.02 s step, that adds 0.4 per step.
                    Vector3 objVelocity = hit.transform.GetComponent<Rigidbody>().velocity;
                    rigidBody.AddForce(objVelocity * 10 * Time.fixedDeltaTime, ForceMode.VelocityChange);
                }
                slopeAngle = Vector3.Angle(hit.normal, Vector3.up);
                if (!hit.transform.GetComponent<Collider>().isTrigger)
                {
                    // The 0.5 s wait stops ground contact at takeoff from ending the wall jump at
                    // once.
                    if ((Time.time > jumpTimer + 0.5f) && (playerState == state.walljump))
                    {
                        playerState = PlayerMotor.state.idle;
                    }

                    if (playerState == state.hanged)
                    {
                        playerState = state.idle;
                    }
                    grounded = true;
                    return;
                }
            }
        }
        slopeAngle = 0;
        grounded = false;
    }

    public void Jump(Vector3 jumpVelocity)
    {
        audioSource.PlayOneShot(jumpClip);
        jumpTimer = Time.time;
        // Vertical speed is cleared first, so the impulse gives the same lift whether the
        // character was rising or falling. The force is applied relative to the character's
        // facing.
        rigidBody.velocity = new Vector3(rigidBody.velocity.x, 0, rigidBody.velocity.z);
        rigidBody.AddRelativeForce(jumpVelocity, ForceMode.Impulse);
        onJump = true;
    }

    public void FrontSlide()
    {
        animator.SetBool("FrontJump", true);
        jumpTimer = Time.time;
        playerState = state.frontSlide;
    }

    public void FrontJump()
    {
        animator.SetBool("FrontJump", true);
        audioSource.PlayOneShot(frontJumpClip);
        jumpTimer = Time.time;
        playerState = state.frontJump;
        // The inspector value is overwritten here. The impulse is local (0,7,4) on the ground and
        // (0,2,4) in the air.
        frontJumpForce = Vector3.forward;
        if (grounded)
        {
            frontJumpForce = new Vector3(frontJumpForce.x * 4, 7, frontJumpForce.z * 4);
        }
        else
        {
            frontJumpForce = new Vector3(frontJumpForce.x * 4, 2, frontJumpForce.z * 4);
        }

        rigidBody.AddRelativeForce(frontJumpForce, ForceMode.Impulse);
    }

    public void BrickImpulse()
    {
        jumpTimer = Time.time;
        // Vertical speed is cleared first, then brickForce is applied relative to the character;
        // by default that is a downward 8.
        rigidBody.velocity = new Vector3(rigidBody.velocity.x, 0, rigidBody.velocity.z);
        rigidBody.AddRelativeForce(brickForce, ForceMode.Impulse);
    }

    public void StepSound()
    {
        audioSource.PlayOneShot(footStep);
    }

    public void WallJump()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 2))
        {
            Debug.Log("3");
            jumpTimer = Time.time;
            Rigidbody rb = GetComponent<Rigidbody>();
            // Subtracting the position leaves the wall normal times 5, so dir is the normalized
            // wall normal. For a normal of (−1,0,0) and wallJumpForce (0,15,10), the new velocity
            // is (−10,15,0), facing away from the wall.
            Vector3 dir = (transform.position + hit.normal * 5) - transform.position;
            dir = dir.normalized;
            rb.velocity = Vector3.zero;
            rb.AddForce(new Vector3(dir.x * wallJumpForce.z, 0, dir.z * wallJumpForce.z), ForceMode.VelocityChange);
            rb.velocity = new Vector3(rb.velocity.x, wallJumpForce.y, rb.velocity.z);
            rb.MoveRotation(Quaternion.LookRotation(dir));
        }
    }

    public void DealDamage(float dmg)
    {
        // Damage is ignored until the OnDamage coroutine ends the blessingTime window.
        if (!onDamage)
        {
            gameManagerScript.DrainHealth(dmg);
            audioSource.PlayOneShot(damageClip);
            onDamage = true;
            StartCoroutine("OnDamage");
            changeValue = true;
        }
    }

    void ShowDamageColor()
    {

        if (changeValue)
        {
            // The color moves 5·dt of the way toward the target each frame. The checks below flip
            // the target whenever the red channel comes within 0.01 of dmgColor's or initColor's,
            // which pulses the rim while damaged.
            Color lerpedColor = Color.Lerp(meshRenderer.material.GetColor("_RimColor"), dmgColor, 5f * Time.deltaTime);
            meshRenderer.material.SetColor("_RimColor", lerpedColor);
        }
        else
        {
            Color lerpedColor = Color.Lerp(meshRenderer.material.GetColor("_RimColor"), initColor, 5f * Time.deltaTime);
            meshRenderer.material.SetColor("_RimColor", lerpedColor);
        }


        if ((dmgColor.r - meshRenderer.material.GetColor("_RimColor").r < 0.01f))
        {
            changeValue = false;
        }
        if ((meshRenderer.material.GetColor("_RimColor").r - initColor.r < 0.01f))
        {
            changeValue = true;
        }
    }

    public void KillCharacter()
    {

    }

    IEnumerator OnDamage()
    {
        dmgParticles.enableEmission = true;
        // WaitForSeconds counts scaled time, so frames where FlickerEffect has set timeScale to 0
        // do not count toward blessingTime.
        yield return new WaitForSeconds(blessingTime);
        dmgParticles.enableEmission = false;
        meshRenderer.material.SetColor("_RimColor", initColor);
        // flickerCycles is reset here so the next hit can flicker again.
        flickerCycles = 0;
        onDamage = false;
    }

    void FlickerEffect()
    {
        flickerFrames++;
        // After more than 5 counted frames, timeScale toggles between 0 and 1, up to
        // flickerRepeat+1 times per hit. With the default of 5 that is 6 toggles, which ends at 1
        // when it started at 1.
        if(flickerFrames> 5 && flickerCycles <= flickerRepeat)
        {
            flickerFrames = 0;
            flickerCycles++;
            if(Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }
        }
    }
}
