/*
 * Drives one stage-select button. Each frame it enables the button only while OpeningWave allows
 * selection, no stage start is pending and this stage is unlocked, and it shows a clear marker
 * once the next stage is within the cleared count. Hovering previews the stage name in a shared
 * label. Clicking plays a sound, sets static start flags and loads the stage scene one second
 * later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelectButton : MonoBehaviour
{
    OpeningWave openingWave;
    GameObject SelectStage;
    [SerializeField]
    int StageNumber;
    bool StageOpenFlag;
    GameObject StageClearText;
    Text StageSelectText;
    AudioSource ButtonSource;
    [SerializeField]
    AudioClip TouchSound, ClickSound;
    [SerializeField]
    bool ButtonPushFlag;
    void Start()
    {
        openingWave = GameObject.FindGameObjectWithTag("Wave").GetComponent<OpeningWave>();
        SelectStage = gameObject.transform.GetChild(0).gameObject;
        StageClearText = gameObject.transform.GetChild(1).gameObject;
        // The stage number comes from the first child's name, so that name must parse as an
        // integer or int.Parse throws.
        StageNumber = int.Parse(SelectStage.name);

        StageSelectText = GameObject.FindGameObjectWithTag("StageText").GetComponent<Text>();
        ButtonSource = gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        // Uses StageOpenFlag from the previous frame, because the unlock check below runs after
        // this.
        if (openingWave.StageSelectFlag && StageOpenFlag && OpeningWave.StageStartFlag == 0)
        {
            gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = false;
        }

        // Stage 0 is always open, and stage n opens once StageClearNumber reaches n: stage 3 opens
        // at 3 or more. Nothing here resets the flag to false.
        if (StageNumber > 0)
        {
            if (StageNumber <= OpeningWave.StageClearNumber)
            {
                StageOpenFlag = true;
            }
        }
        else
        {
            StageOpenFlag = true;
        }

        // Stage n counts as cleared when StageClearNumber is at least n + 1.
        if (StageNumber + 1 <= OpeningWave.StageClearNumber)
        {
            StageClearText.SetActive(true);
        }

        // After a click this rewrites the label every frame, so the hover-exit text can't replace
        // the start message.
        if (ButtonPushFlag)
        {
            StageSelectText.text = "Stage" + StageNumber + " Start!";
        }

    }

    public void StageStart()
    {
        OpeningWave.StageBGMFlag = 0;
        ButtonSource.PlayOneShot(ClickSound);
        // A StageStartFlag of 1 makes every button's Update turn interactable off, which blocks a
        // second pick during the one-second delay.
        OpeningWave.StageStartFlag = 1;
        ButtonPushFlag = true;
        Invoke("StageMove", 1f);
    }
    void StageMove()
    {
        SceneManager.LoadScene("Stage" + StageNumber);
    }

    public void OnMouseEvent()
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            ButtonSource.PlayOneShot(TouchSound);
            StageSelectText.text = "Stage" + StageNumber;
        }
    }

    public void OutMouseEvent()
    {
        StageSelectText.text = "StageSelect";
    }
}
