/*
 * Skip button for the tutorial. A click destroys the whole root object this button sits under.
 * While the pointer is over an interactable button it keeps a flag set, and TutorialScript reads
 * that flag so the same click doesn't advance the text.
 */
using UnityEngine;

public class TutorialSkip : MonoBehaviour
{
    GameObject Tutorial;
    public bool TutorialSkipFlag;
    AudioSource ButtonSource;
    AudioClip ButtonSound;

    void Start()
    {
        // transform.root is the topmost ancestor, so SkipTutorial removes the entire hierarchy.
        Tutorial = gameObject.transform.root.gameObject;
        ButtonSource = gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
    }

    void Update()
    {

    }

    public void SkipTutorial()
    {
        Destroy(Tutorial);
    }

    public void OnMouseEvent()
    {
        if (gameObject.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            ButtonSource.PlayOneShot(ButtonSound);
            TutorialSkipFlag = true;
        }
    }

    public void OutMouseEvent()
    {
        TutorialSkipFlag = false;
    }

}
