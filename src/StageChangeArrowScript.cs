/*
 * Drives one of the two stage-select arrows over a strip of pages 205 units wide. A click sets a
 * direction flag; Update then slides the object tagged Stage 20.5 units per frame until it has
 * moved exactly one page, and both arrows stay locked while either one is moving. Whether an arrow
 * can be pressed depends on OpeningWave's stage-select state, the saved StageClearNumber and the
 * current page, and each arrow checks the other through ReverseArrowButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageChangeArrowScript : MonoBehaviour
{
    OpeningWave openingWave;

    GameObject StageSelectScreen;

    StageChangeArrowScript ReverseArrowButton;

    float StageSelectMoveVector = 20.5f;
    /// <summary>
    /// True makes a click raise StageChangeFlagL (x increases) and finds the partner by the
    /// StageChangeArrowR tag; false raises StageChangeFlagR (x decreases) and uses
    /// StageChangeArrowL.
    /// </summary>
    [SerializeField] bool ArrowLRFlag;  //左右を決める

    float ArrowLRVector;

    [SerializeField] bool StageChangeFlagL;
    [SerializeField] bool StageChangeFlagR;

    /// <summary>
    /// Progress thresholds: either arrow needs StageClearNumber of at least 11, and the true-flag
    /// arrow can leave pages 1, 2 and 3 only once it reaches 21, 31 and 41.
    /// </summary>
    int StageChangeNumber = 11;
    int StageChangeNumber2 = 21;
    int StageChangeNumber3 = 31;
    int StageChangeNumber4 = 41;
    public bool StageSelectMoveFlag = false;
    float StageSelectScreenMovingEndPos = 205f;
    /// <summary>
    /// The x before the current slide; it is refreshed only while idle, and each slide ends at this
    /// value plus or minus 205.
    /// </summary>
    [SerializeField] float StageSelectBeforeMovingPos;

    AudioSource ButtonSource;
    AudioClip ButtonSound;
    AudioClip ClickSound;

    // Start is called before the first frame update
    void Start()
    {
        openingWave = GameObject.FindGameObjectWithTag("Wave").GetComponent<OpeningWave>();
        StageSelectScreen = GameObject.FindGameObjectWithTag("Stage");
        StageSelectBeforeMovingPos = StageSelectScreen.transform.position.x;
        if(ArrowLRFlag == true)
        {
            ReverseArrowButton = GameObject.FindGameObjectWithTag("StageChangeArrowR").GetComponent<StageChangeArrowScript>();
        }
        else
        {
            ReverseArrowButton = GameObject.FindGameObjectWithTag("StageChangeArrowL").GetComponent<StageChangeArrowScript>();
        }

        ButtonSource = this.gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
        ClickSound =  Resources.Load("Sound/Motion-Pop41-2") as AudioClip;
    }

    // Update is called once per frame
    void Update()
    {

        //はじめの画面に来たら左ボタンはおせないように
        if (openingWave.StageSelectFlag == true && StageChangeNumber <= OpeningWave.StageClearNumber && OpeningWave.StageStartFlag == 0 && StageSelectMoveFlag == false && ReverseArrowButton.StageSelectMoveFlag == false)
        {
            GetComponent<Button>().interactable = true;
        }
        else
        {
            GetComponent<Button>().interactable = false;
        }

        // Then disabled at the edges: the false-flag arrow at x 0, the true-flag arrow at x 820,
        // and the true-flag arrow at pages 1 to 3 until progress allows more; e.g. with
        // StageClearNumber 25 it stops at x 410.
        if (ArrowLRFlag == false && StageSelectScreen.transform.position.x == StageSelectScreenMovingEndPos * 0
            || ArrowLRFlag == true && StageSelectScreen.transform.position.x == StageSelectScreenMovingEndPos * 4
            || (OpeningWave.StageClearNumber < StageChangeNumber2 && ArrowLRFlag == true && StageSelectScreen.transform.position.x == StageSelectScreenMovingEndPos * 1)
            || (OpeningWave.StageClearNumber < StageChangeNumber3 && ArrowLRFlag == true && StageSelectScreen.transform.position.x == StageSelectScreenMovingEndPos * 2)
            || OpeningWave.StageClearNumber <StageChangeNumber4 && ArrowLRFlag == true && StageSelectScreen.transform.position.x == StageSelectScreenMovingEndPos * 3)
        {
            GetComponent<Button>().interactable = false;
        }

        //押したときの左フラグの動き
        if (StageChangeFlagR == true)
        {
            // Either direction flag marks this arrow as moving, which also disables the partner
            // arrow through its ReverseArrowButton check.
            StageSelectMoveFlag = true;
        }else if(StageChangeFlagL == true)
        {
            StageSelectMoveFlag = true;
        }

        //押したときの左右の移動
        if (StageChangeFlagR == true && StageSelectMoveFlag == true)
        {
            
            // Ten steps of 20.5 cover one 205-unit page; the clamp snaps to the exact target so
            // the exact page comparisons above can match.
            StageSelectScreen.transform.position = StageSelectScreen.transform.position - new Vector3 (StageSelectMoveVector,0f,0f);
            if(StageSelectScreen.transform.position.x <= StageSelectBeforeMovingPos - StageSelectScreenMovingEndPos)
            {
                StageSelectScreen.transform.position = new Vector3 (StageSelectBeforeMovingPos - StageSelectScreenMovingEndPos, StageSelectScreen.transform.position.y,StageSelectScreen.transform.position.z);
                StageSelectMoveFlag = false;
                StageChangeFlagR = false;
            }
        }else if (StageChangeFlagL == true && StageSelectMoveFlag == true)
        {
            StageSelectScreen.transform.position = StageSelectScreen.transform.position + new Vector3(StageSelectMoveVector, 0f, 0f);
            if (StageSelectScreen.transform.position.x >= StageSelectBeforeMovingPos + StageSelectScreenMovingEndPos)
            {
                StageSelectScreen.transform.position = new Vector3(StageSelectBeforeMovingPos + StageSelectScreenMovingEndPos, StageSelectScreen.transform.position.y, StageSelectScreen.transform.position.z);
                StageSelectMoveFlag = false;
                StageChangeFlagL = false;
            }
        }

        if (StageSelectMoveFlag == false)
        {
            // Resampling only while idle keeps the slide target fixed during a move.
            StageSelectBeforeMovingPos = StageSelectScreen.transform.position.x;
        }
    }

    public void StageChange()
    {
        // The click only requests a slide; Update carries it out over the following frames.
        ButtonSource.PlayOneShot(ClickSound);
        if (ArrowLRFlag)
        {
            StageChangeFlagL = true; 
        }
        else {
        StageChangeFlagR = true;
        }
    }

    public void MouseEnter()
    {
        // The hover sound plays only while the arrow is interactable.
        if (this.GetComponent<Button>().interactable)
            ButtonSource.PlayOneShot(ButtonSound);
    }
}
