/*
 * Picks the player's animation each frame from WizardScript, GameWaveScript and MPScript state.
 * During active play, a drop in MP plays a delete sound and the attack trigger; falling shows the
 * jump pose; arrow or A/D input shows running, with a step sound every 0.24 s; otherwise the
 * player idles. Outside active play, clearing shows the look-up pose and death fires the die
 * trigger. Each pose method first clears all four bools so only one stays set.
 */
using UnityEngine;

public class WizardAnim : MonoBehaviour
{
    WizardScript wizard;
    Animator anim;

    GameObject GameWave;
    GameWaveScript wave;

    GameObject MPObject;
    MPScript mp;

    [SerializeField]
    int AnimMPCnt;

    AudioSource WizardSource;
    [SerializeField]
    AudioClip WizardRunSound,WizardBlockDeleteSound;
    float DefaltVolume = 0.35f;
    float WizardRunSoundTime;
    float WizardRunSoundOverTime = 0.24f;

    void Start()
    {
        anim = GetComponent<Animator>();
        wizard = gameObject.GetComponent<WizardScript>();

        GameWave = GameObject.FindGameObjectWithTag("Wave");
        wave = GameWave.GetComponent<GameWaveScript>();

        MPObject = GameObject.FindGameObjectWithTag("MP");
        mp = MPObject.GetComponent<MPScript>();
        // AnimMPCnt holds the last MP seen, so a decrease between frames can be detected.
        AnimMPCnt = mp.MP;

        WizardSource = gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        // GameObject.Find matches the name "Tutorial", not a tag, and any active object with that
        // name suspends this branch.
        if (!wizard.ClearFlag && !wizard.DeadFlag && !wave.StartFlag && !wave.PauseFlag && !GameObject.Find("Tutorial"))
        {
            // If MP goes from 5 to 4, attack plays and AnimMPCnt becomes 4. A drop of several
            // points in one frame still plays one attack. A rise only resyncs the count, so the
            // next drop is measured from the new value.
            if(mp.MP < AnimMPCnt)
            {
                // The volume is reapplied before each delete sound, which sets the level for the
                // run sounds too.
                WizardSource.volume = DefaltVolume;
                WizardSource.PlayOneShot(WizardBlockDeleteSound);

                Attack();
                AnimMPCnt = mp.MP;
            }
            else if(mp.MP > AnimMPCnt)
            {
                AnimMPCnt = mp.MP;
            }

            // isFall wins over movement keys, so a falling player shows the jump pose even while a
            // direction key is held.
            if (!wizard.isFall)
            {
                if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A))
                {
                    Run();
                    if (!wave.StartFlag)
                    {
                        // The timer adds real seconds and plays a step once it passes 0.24 s, then
                        // resets. Releasing the keys also resets it, so the first step after
                        // starting to run waits a full interval.
                        WizardRunSoundTime += Time.deltaTime;
                        if (WizardRunSoundTime > WizardRunSoundOverTime)
                        {
                            WizardSource.PlayOneShot(WizardRunSound);
                            WizardRunSoundTime = 0;
                        }

                    }
                    
                }
                else
                {
                    Idle();
                    WizardRunSoundTime = 0;
                }
            }
            else
            {
                Jump();
            }
        }
        else
        {
            // If both flags are set, clear wins. When paused or before the start neither branch
            // runs, and the animator keeps its last state.
            if (wizard.ClearFlag)
            {
                LookUp();
            }
            else if (wizard.DeadFlag)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// Only the four bools are cleared here. The attack and die triggers are not reset.
    /// </summary>
    void ResetAnimation()
    {
        anim.SetBool("isLookUp", false);
        anim.SetBool("isRun", false);
        anim.SetBool("isJump", false);
        anim.SetBool("idle", false);
    }
    public void Idle()
    {
        ResetAnimation();
        anim.SetBool("idle", true);
    }
    public void Attack()
    {
        ResetAnimation();
        anim.SetTrigger("attack");
    }
    public void Die()
    {
        ResetAnimation();
        anim.SetTrigger("die");
    }
    public void LookUp()
    {
        ResetAnimation();
        anim.SetBool("isLookUp",true);
    }
    public void Run()
    {
        ResetAnimation();
        anim.SetBool("isRun",true);
    }
    public void Jump()
    {
        ResetAnimation();
        anim.SetBool("isJump",true);
    }
}
