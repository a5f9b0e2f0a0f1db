/*
 * Returns to the title scene. A click plays a sound, sets OpeningWave's BGM and back flags, and
 * starts a frame counter that loads "Title" after more than 15 updates. Hovering plays a cursor
 * sound only while the button is interactable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleBackButton : MonoBehaviour
{
    AudioSource ButtonSource;
    AudioClip ButtonSound, ClickSound;
    public bool TitleBackFlag;

    float TitleBackCount;
    float TitleBackOverCount = 15f;
    void Start()
    {
        ButtonSource = gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
        ClickSound = Resources.Load("Sound/キャンセル9") as AudioClip;
    }

    void Update()
    {
        if (TitleBackFlag)
        {
            // The count goes up by one per frame, not per second, so the delay depends on frame
            // rate. TitleMove runs on the 16th update and on each later one until the scene
            // changes.
            TitleBackCount++;
            if (TitleBackCount > TitleBackOverCount)
            {
                TitleMove();
            }
        }
    }

    public void TitleBack()
    {
        ButtonSource.PlayOneShot(ClickSound);
        OpeningWave.StageBGMFlag = 1;

        OpeningWave.StageSelectBackFlag = 1;

        TitleBackFlag = true;
    }

    void TitleMove()
    {
        SceneManager.LoadScene("Title");
    }

    public void MouseEnter()
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            ButtonSource.PlayOneShot(ButtonSound);
        }
    }
}
