/*
 * Button that reloads the current stage. It is disabled before play starts, while paused, after a
 * clear or death, and while an object named Tutorial exists. A click reloads the active scene with
 * TutorialSkipFlag set to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetButton : MonoBehaviour
{
    GameWaveScript wave;
    WizardScript wizard;
    AudioSource ButtonSource;
    AudioClip ButtonSound;

    // Start is called before the first frame update
    void Start()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        wizard = GameObject.FindGameObjectWithTag("Player").GetComponent<WizardScript>();
        ButtonSource = this.gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
    }

    void Update()
    {
        //開始前や終了後にボタンを押せないようにする
        if (wave.StartFlag == true || wave.PauseFlag == true || wizard.ClearFlag == true || wizard.DeadFlag == true || GameObject.Find("Tutorial") != null)
        {
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }
    }

    public void StageReset()
    {
        // Being static, TutorialSkipFlag keeps the value 1 across the reload; NextStageButton and
        // OpeningWave set it back to 0.
        OpeningWave.TutorialSkipFlag = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void MouseEnter()
    {
        if (this.GetComponent<Button>().interactable)
            ButtonSource.PlayOneShot(ButtonSound);
    }
}
