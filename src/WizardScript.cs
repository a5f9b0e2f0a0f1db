/*
 * Drives the player character. FixedUpdate turns horizontal input and jumps into Rigidbody2D
 * velocity. Update turns speed seen while airborne into landing and fatal-fall flags. The trigger
 * callbacks resolve those flags on contact with tagged blocks or ground. Shared flags link them:
 * isFall gates jumping, takeFallOverFlag earns a landing sound, FallOverFlag makes the next block
 * contact fatal, and FallBlockOnFlag marks standing on a falling block. Staying grounded on a gate
 * for half a second sets ClearFlag. A falling block pressing down from above sets DeadFlag, and
 * either flag freezes the body.
 */
using UnityEngine;


public class WizardScript : MonoBehaviour
{

    // Player
    float speed = 1.8f;


    private MPScript mp;
    private Rigidbody2D rb;
    private float horizontalKey;
    /// <summary>
    /// Horizontal velocity written by FixedUpdate and read by Update for facing and isRun; Update
    /// zeroes it on death or clear.
    /// </summary>
    private float horizonal;
    /// <summary>
    /// Added to the current vertical velocity rather than assigned, so the resulting upward speed
    /// depends on the vertical speed at the moment of the press.
    /// </summary>
    private float JumpPower = 5.85f;

    public bool isRun;
    public bool ClearFlag;
    bool ClearGateTouchFlag;

    /// <summary>
    /// Seconds spent grounded inside a gate trigger; reaching ClearGateTouchCntOver (0.5 s) sets
    /// ClearFlag, and leaving or touching the gate while airborne resets it to 0.
    /// </summary>
    [SerializeField]
    float ClearGateTouchCnt;
    float ClearGateTouchCntOver = 0.5f;
    public bool DeadFlag;
    GameWaveScript wave;
    public bool isFall;
    /// <summary>
    /// Latest speed while airborne or on a falling block; zeroed on every landing.
    /// </summary>
    float rbmagnitude;
    /// <summary>
    /// Compared with velocity magnitude, so it is a speed: falling faster than 7 makes the next
    /// block or ground contact fatal.
    /// </summary>
    float takeDeadDistance = 7f;
    
    /// <summary>
    /// Cleared when leaving a block trigger and set once the landing sound plays, so that sound
    /// plays at most once per landing.
    /// </summary>
    [SerializeField]
    bool LandingFlag = true;

    /// <summary>
    /// Set false when a jump plays its sound and reset on a grounded FixedUpdate with no jump
    /// press; a jump taken before that reset plays no sound.
    /// </summary>
    [SerializeField]
    bool JumpSoundFlag = true;

    /// <summary>
    /// Speed that marks a landing worth a sound: 2.5 normally, lowered to 0.5 by a jump so the
    /// jump's own landing also qualifies, since the 5.85 jump impulse already exceeds 0.5.
    /// </summary>
    float takeFallDistance = 2.5f;
    bool takeFallOverFlag;
    /// <summary>
    /// Set once speed passes takeDeadDistance and kept until the next block contact turns it into
    /// DeadFlag.
    /// </summary>
    bool FallOverFlag;
    CapsuleCollider2D PlayerCol;

    /// <summary>
    /// True while standing on a block whose BlockFallFlag is set; touching a non-falling block or
    /// the stage clears it.
    /// </summary>
    bool FallBlockOnFlag;

    AudioSource WizardSource;

    [SerializeField]
    AudioClip JumpSound;
    [SerializeField]
    AudioClip LandingSound;
    [SerializeField]
    AudioClip LandingfailureSound;
    [SerializeField]
    AudioClip BlockHitSound;
    [SerializeField]
    AudioClip MPPortionGetSound;

    /// <summary>
    /// The jump sound plays at JumpVolume; the next grounded FixedUpdate without a jump press
    /// restores DefaultVolume.
    /// </summary>
    float DefaultVolume = 0.35f;
    float JumpVolume = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        // Expects objects tagged MP and Wave carrying these scripts; with no such tagged object
        // the lookup returns null and the GetComponent call throws here.
        mp = GameObject.FindGameObjectWithTag("MP").GetComponent<MPScript>();
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        PlayerCol = this.gameObject.GetComponent<CapsuleCollider2D>();
        WizardSource = this.gameObject.GetComponent<AudioSource>();
        WizardSource.volume = DefaultVolume;
    }

    private void FixedUpdate()
    {
        // FindGameObjectWithTag returns null when no Tutorial-tagged object exists, which counts
        // as false, so movement pauses while any tutorial object is present.
        if (!ClearFlag && !wave.StartFlag && !DeadFlag && !wave.PauseFlag && !GameObject.FindGameObjectWithTag("Tutorial"))
        {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            rb.simulated = true;
            // Player
            horizontalKey = Input.GetAxis("Horizontal");

            horizonal = horizontalKey * speed;


            if (!isFall)
            {
                // MyInputKeyDown lets at most one of these two checks succeed per frame, so
                // pressing both keys together gives a single impulse.
                if (InputKey.MyInput.MyInputKeyDown(KeyCode.Space) || InputKey.MyInput.MyInputKeyDown(KeyCode.UpArrow))
                {
                    rb.velocity += (Vector2.up) * JumpPower;
                    if (JumpSoundFlag)
                    {
                        takeFallDistance = 0.5f;
                        WizardSource.volume = JumpVolume;
                        WizardSource.PlayOneShot(JumpSound);
                        JumpSoundFlag = false;
                    }
                    // Marks the player airborne at once, so no further jump is possible until a
                    // landing trigger clears isFall.
                    isFall = true;

                }
                else
                {
                    // Grounded with no jump press: restore the normal sound volume, re-arm the
                    // jump sound and the 2.5 landing threshold.
                    WizardSource.volume = DefaultVolume;
                    JumpSoundFlag = true;
                    takeFallDistance = 2.5f;
                }
            }

            // Overwrites only x, keeping gravity and the jump on y; e.g. an axis value of 1 gives
            // x = 1.8.
            rb.velocity = new Vector2(horizonal, rb.velocity.y);


        }
    }

    void Update()
    {
        // Facing flips by yawing 180 degrees; horizonal keeps its last FixedUpdate value, so
        // facing holds while the guard above skips movement.
        if(horizonal > 0) {
            this.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
            isRun = true;
        }
        else if (horizonal < 0) {
            this.gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
            isRun = true;
        }
        else if(horizonal == 0)
        {
            isRun = false;
        }




        // Speed is sampled every frame while airborne or riding a falling block; the two
        // thresholds below are checked in order, so a higher speed overrides the lower one.
        if (!ClearFlag && !wave.StartFlag && !wave.PauseFlag)
        {
            if (isFall || FallBlockOnFlag)
            {
                rbmagnitude = rb.velocity.magnitude;
                rbmagnitude = Mathf.Max(rbmagnitude, rb.velocity.magnitude);
                // E.g. falling at 3 after walking off an edge passes 2.5 and earns a landing
                // sound, while 1 does not.
                if (rbmagnitude > takeFallDistance)
                {
                    takeFallOverFlag = true;
                }
                // Above 7 the landing sound is withdrawn and the fall becomes fatal; the next
                // contact plays the failure sound instead.
                if (rbmagnitude > takeDeadDistance)
                {
                    takeFallOverFlag = false;
                    FallOverFlag = true;
                }
            }
           
        }

        // Runs after the trigger callbacks clear isFall, so while FallBlockOnFlag stays set the
        // player remains marked airborne and FixedUpdate skips the jump branch.
        if (FallBlockOnFlag)
        {
            isFall = true;
        }


        // Freezes the body and disables its collider on death or clear; the FixedUpdate guard also
        // checks both flags, so it does not turn simulation back on.
        if (DeadFlag || ClearFlag)
        {
            horizonal = 0;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.angularVelocity = 0;
            PlayerCol.enabled = false;
            rb.simulated = false;
            rb.gravityScale = 0.0f;
        }


        //ゲートに触れて指定された時常tが経つとクリア
        if (ClearGateTouchFlag && !isFall && !DeadFlag && !FallBlockOnFlag && !FallOverFlag)
          ClearGateTouchCnt += Time.deltaTime;
        
       
        // E.g. at 60 frames per second about 30 grounded frames on the gate reach 0.5 s and set
        // ClearFlag.
        if (ClearGateTouchCnt >= ClearGateTouchCntOver && ClearGateTouchFlag)
            ClearFlag = true;

    }



    /// <summary>
    /// Called every physics step for each overlapping trigger, so the checks below repeat while
    /// contact lasts; each tag is tested independently.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {



        if (collision.gameObject.tag == "Block")
        {
            // A fatal fall ends on the first contact with this block, even while the wave is
            // starting.
            if(FallOverFlag)
            {
                WizardSource.PlayOneShot(LandingfailureSound);
                DeadFlag = true;
                FallOverFlag = false;
            }
            // The block's BlockFallFlag decides whether the player rides a falling block
            // (FallBlockOnFlag set) or stands on a still one.
            if (collision.gameObject.GetComponent<BlockScript>().BlockFallFlag)
            {

                if (!wave.StartFlag)
                {
                    // Needs both a landing not yet sounded (LandingFlag false) and a fall faster
                    // than takeFallDistance; the sound is skipped while the wave is starting.
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }


                // Grounding is applied whether or not the wave is starting; only the landing sound
                // depends on it.
                isFall = false;
                FallBlockOnFlag = true;
                takeFallOverFlag = false;
                rbmagnitude = 0;
            }
            else
            {
                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }

                isFall = false;
                rbmagnitude = 0;
                takeFallOverFlag = false;
                FallBlockOnFlag = false;
            }
        }
        // Same handling as Block, reading BlockFallFlag from ClossBlockScript.
        if (collision.gameObject.tag == "ClossBlock")
        {
            if (FallOverFlag)
            {
                WizardSource.PlayOneShot(LandingfailureSound);
                DeadFlag = true;
                FallOverFlag = false;
            }

            if (collision.gameObject.GetComponent<ClossBlockScript>().BlockFallFlag)
            {

                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }


                isFall = false;
                FallBlockOnFlag = true;
                takeFallOverFlag = false;
                rbmagnitude = 0;
            }
            else
            {
                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }
               
                isFall = false;
                FallBlockOnFlag = false;
                takeFallOverFlag = false;
                rbmagnitude = 0;
            }
        }

        // Stage and unbreaking blocks never set FallBlockOnFlag, and here a fatal fall kills only
        // when the wave is not starting.
        if (collision.gameObject.tag == "UnbreakingBlock" || collision.gameObject.tag == "Stage")
        {
            if (!wave.StartFlag)
            {
                if(FallOverFlag)
                {
                    WizardSource.PlayOneShot(LandingfailureSound);
                    DeadFlag = true;
                    FallOverFlag = false;
                }

                if (!LandingFlag && takeFallOverFlag)
                {
                    WizardSource.PlayOneShot(LandingSound);
                    takeFallOverFlag = false;
                    rbmagnitude = 0;
                    isFall = false;
                    LandingFlag = true;
                }
            }

            isFall = false;
            takeFallOverFlag = false;
            rbmagnitude = 0;
            FallBlockOnFlag = false;
        }


        // Same handling as Block, reading BlockFallFlag from FallUnbreakingBlockScript.
        if (collision.gameObject.tag == "FallUnbreakingBlock")
        {
            if (FallOverFlag)
            {
                WizardSource.PlayOneShot(LandingfailureSound);
                DeadFlag = true;
                FallOverFlag = false;
            }


            if (collision.gameObject.GetComponent<FallUnbreakingBlockScript>().BlockFallFlag)
            {

                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }


                isFall = false;
                FallBlockOnFlag = true;
                takeFallOverFlag = false;
                rbmagnitude = 0;
            }
            else
            {
                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }

                isFall = false;
                rbmagnitude = 0;
                takeFallOverFlag = false;
                FallBlockOnFlag = false;
            }
        }

        // Same handling as Block, reading BlockFallFlag from FallUnbreakingBlockChildScript.
        if (collision.gameObject.tag == "FallUnbreakingBlockChild")
        {
            if (FallOverFlag)
            {
                WizardSource.PlayOneShot(LandingfailureSound);
                DeadFlag = true;
                FallOverFlag = false;
            }


            if (collision.gameObject.GetComponent<FallUnbreakingBlockChildScript>().BlockFallFlag)
            {

                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }


                isFall = false;
                FallBlockOnFlag = true;
                takeFallOverFlag = false;
                rbmagnitude = 0;
            }
            else
            {
                if (!wave.StartFlag)
                {
                    if (!LandingFlag && takeFallOverFlag)
                    {
                        WizardSource.PlayOneShot(LandingSound);
                        takeFallOverFlag = false;
                        rbmagnitude = 0;
                        isFall = false;
                        LandingFlag = true;
                    }
                }

                isFall = false;
                rbmagnitude = 0;
                takeFallOverFlag = false;
                FallBlockOnFlag = false;
            }
        }


        // The gate arms the clear timer only while the player stands still on solid ground;
        // touching it in any other state restarts the count.
        if (collision.gameObject.tag == "gate")
        {
            if (!isFall && !DeadFlag && !FallBlockOnFlag && !FallOverFlag)
                ClearGateTouchFlag = true;
            else
                ClearGateTouchCnt = 0;
        }

        

    }


    /// <summary>
    /// Potions are picked up only when the wave is not starting; each adds one MP and is destroyed
    /// so it counts once.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "MPPortion" && !wave.StartFlag)
        {
            WizardSource.PlayOneShot(MPPortionGetSound);
            mp.MP = mp.MP + 1;
            Destroy(collision.gameObject);
        }


    }




    /// <summary>
    /// Leaving the gate stops and resets the clear timer.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "gate")
        {
            ClearGateTouchFlag = false;
            ClearGateTouchCnt = 0f;
        }

        // Leaving any other trigger except a potion marks the player airborne; when the wave is
        // not starting it also restarts speed tracking and clears LandingFlag so the next landing
        // can sound.
        if (other.gameObject.tag != "gate" && other.gameObject.tag != "MPPortion")
        {
            isFall = true;

            if (!wave.StartFlag)
            {
                isFall = true;
                rbmagnitude = 0;
                takeFallOverFlag = false;
                LandingFlag = false;
            }
        }
    }

    /// <summary>
    /// Only a grounded, living player can be crushed, and only by a block whose BlockFallFlag is
    /// set.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {      
        if(collision.gameObject.tag == "Block" && !DeadFlag && !isFall)
        {
            
            if (collision.gameObject.GetComponent<BlockScript>().BlockFallFlag)
            {
                // Kills when the block's y minus its scale y minus 0.28 is above the player's y;
                // e.g. a block at y 3 with scale 1 gives 1.72, so a player at 1.5 dies and one at
                // 2 does not.
                if (collision.gameObject.transform.position.y - collision.gameObject.transform.localScale.y - 0.28f > this.gameObject.transform.position.y)
                {
                    WizardSource.PlayOneShot(BlockHitSound);
                    DeadFlag = true;
                }
            }
        }

        if (collision.gameObject.tag == "ClossBlock" && !DeadFlag && !isFall)
        {
            if (collision.gameObject.GetComponent<ClossBlockScript>().BlockFallFlag)
            {
                if (collision.gameObject.transform.position.y - collision.gameObject.transform.localScale.y - 0.28f > this.gameObject.transform.position.y)
                {
                    WizardSource.PlayOneShot(BlockHitSound);
                    DeadFlag = true;
                }
            }
        }

        if (collision.gameObject.tag == "FallUnbreakingBlock" && !DeadFlag && !isFall)
        {
            if (collision.gameObject.GetComponent<FallUnbreakingBlockScript>().BlockFallFlag)
            {
                if (collision.gameObject.transform.position.y - collision.gameObject.transform.localScale.y - 0.28f > this.gameObject.transform.position.y)
                {
                    WizardSource.PlayOneShot(BlockHitSound);
                    DeadFlag = true;
                }
            }
        }

        if (collision.gameObject.tag == "FallUnbreakingBlockChild" && !DeadFlag && !isFall)
        {
            if (collision.gameObject.GetComponent<FallUnbreakingBlockChildScript>().BlockFallFlag)
            {
                if (collision.gameObject.transform.position.y - collision.gameObject.transform.localScale.y - 0.28f > this.gameObject.transform.position.y)
                {
                    WizardSource.PlayOneShot(BlockHitSound);
                    DeadFlag = true;
                }
            }
        }

    }

}
