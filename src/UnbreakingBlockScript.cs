/*
 * A block that can't be removed. It adds and sets up its own AudioSource and plays a click sound
 * on a left click while hovered. That happens only during active play (not cleared, not dead, not
 * before start, not paused), when MPScript's MP0Flag is set and no Tutorial-tagged object is
 * active. Hover state comes from OnMouseOver/OnMouseExit, which child blocks also forward here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnbreakingBlockScript : MonoBehaviour
{
    bool OnMouseFlag = false;
    AudioSource UnbreakingBlockSource;
    AudioClip ClickSound;
    bool BlockClickFlag;
    MPScript mp;
    WizardScript wizard;
    GameWaveScript wave;

    void Start()
    {
        gameObject.AddComponent<AudioSource>();
        UnbreakingBlockSource = gameObject.GetComponent<AudioSource>();
        // A spatialBlend of 0 makes the source fully 2D, so loudness doesn't depend on camera
        // distance.
        UnbreakingBlockSource.spatialBlend = 0f;
        UnbreakingBlockSource.volume = 0.7f;
        ClickSound = Resources.Load("Sound/button51") as AudioClip;
        mp = GameObject.FindGameObjectWithTag("MP").GetComponent<MPScript>();
        wizard = GameObject.FindGameObjectWithTag("Player").GetComponent<WizardScript>();
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
    }

    void Update()
    {
        if(!wizard.ClearFlag && !wave.StartFlag && !wizard.DeadFlag && !wave.PauseFlag)
        {
            // The click sound follows MP0Flag during play. Outside active play it is forced off.
            BlockClickFlag = mp.MP0Flag;
        }
        else
        {
            BlockClickFlag = false;
        }

        // FindGameObjectWithTag returns null when no active object has the tag, so clicks count
        // only once the tutorial is gone. The search runs every frame.
        if (OnMouseFlag && BlockClickFlag && !GameObject.FindGameObjectWithTag("Tutorial"))
        {
            if (Input.GetMouseButtonDown(0))
            {
                UnbreakingBlockSource.PlayOneShot(ClickSound);                
            }
        }
    }

    void OnMouseOver()
    {
        OnMouseFlag = true;
    }
    void OnMouseExit()
    {
        OnMouseFlag = false;
    }
}
