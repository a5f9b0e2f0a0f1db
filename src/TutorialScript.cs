/*
 * Shows a list of tutorial texts before the wave starts: left click advances, right click steps
 * back, and a click icon blinks. Reading past the last text, playing an already-cleared stage or
 * the global skip flag destroys the object. OnDestroy then raises OnDestroyed for listeners.
 * NowTextCount is public and is read elsewhere to choose which arrows to show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialScript : MonoBehaviour
{
    GameObject TutorialUI;
    Text text;
    float clickFlashTime = 0.3f;
    float elapsedTime;
    Image ClickImage;
    GameWaveScript wave;
    TutorialSkip tutorialSkip;
    public int NowTextCount;
    [SerializeField, TextArea(1, 4)]
    string[] TutorialALLText;

    public UnityEvent OnDestroyed = new UnityEvent();

    AudioSource TutorialSource;
    AudioClip ClickSound;
    AudioClip BackSound;
    void Start()
    {
        ClickImage = transform.Find("TutorialUI/TutorialPanel/ClickIcon").GetComponent<Image>();
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        TutorialUI = gameObject.transform.GetChild(0).gameObject;
        text = transform.Find("TutorialUI/TutorialPanel/TutorialText").GetComponent<Text>();
        tutorialSkip = transform.Find("TutorialUI/SkipButton").GetComponent<TutorialSkip>();
        TutorialSource = gameObject.GetComponent<AudioSource>();
        ClickSound = Resources.Load("Sound/決定ボタンを押す50") as AudioClip;
        BackSound = Resources.Load("Sound/キャンセル4") as AudioClip;
    }
    void Update()
    {
        // Stage n's tutorial is dropped when StageClearNumber is greater than n.
        if (wave.StageNumber < OpeningWave.StageClearNumber|| OpeningWave.TutorialSkipFlag == 1)
        {
            Destroy(gameObject);
        }

        if (!wave.StartFlag) 
        {

            TutorialUI.SetActive(true);
            if (NowTextCount < TutorialALLText.Length)
            {
                text.text = TutorialALLText[NowTextCount];
                // The skip button sets TutorialSkipFlag while it is hovered, so clicking it
                // doesn't also advance the text.
                if (Input.GetMouseButtonDown(0) && !tutorialSkip.TutorialSkipFlag)
                {
                    TutorialSource.PlayOneShot(ClickSound);
                    NowTextCount += 1;
                }
                // If both buttons go down in one frame, the step forward and the step back cancel
                // out. Right click does nothing on the first text.
                if(Input.GetMouseButtonDown(1) && NowTextCount > 0)
                {
                    TutorialSource.PlayOneShot(BackSound);
                    NowTextCount -= 1;
                }
                elapsedTime += Time.deltaTime;
                // Toggling every 0.3 s gives a 0.6 s blink cycle.
                if (elapsedTime >= clickFlashTime)
                {
                    ClickImage.enabled = !ClickImage.enabled;
                    elapsedTime = 0f;
                }
            }
            else
            {
                // Reached when NowTextCount equals TutorialALLText.Length: with 5 texts, that
                // happens once the count reaches 5.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Unity calls OnDestroy on scene unload too, so listeners also fire then.
    /// </summary>
    void OnDestroy()
    {
        OnDestroyed.Invoke();
    }

}
