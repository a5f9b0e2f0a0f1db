/*
 * Runs the quit button on the stage select screen. The button is clickable only while OpeningWave
 * reports stage select open and its static StageStartFlag is 0. Its sprite follows the stage group
 * the select screen is scrolled to. On click it sets StageStartFlag to 1, plays a sound and quits
 * after a short delay. The hover handlers write a shared label text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*
 # ゲーム終了ボタンスクリプト #
 */
public class CloseButton : MonoBehaviour
{
    private OpeningWave openingWave;

    //カーソルサウンド
    private AudioSource ExitButtonSource;
    private AudioClip ButtonSound, ClickSound;

    private Text StageSelectText;//終了ボタンに反応するテキスト

    private bool ButtonPushFlag;

    private GameObject StageSelectScreen;//ステージセレクトスクリーン
    /// <summary>
    /// The select screen stops at x = 205 times the group index, so x = 0, 205 and 410 pick sprites
    /// 0, 1 and 2.
    /// </summary>
    private float StageSelectMovePos = 205f;//ブロックが動く座標

    [SerializeField]
    private Sprite[] StageBlockSprite;//終了ボタンのスプライト
    private int GreenBlockColorStageNumber = 0,//GreenBlockにおけるステージ終了ボタンの色スプライト
                OrangeBlockColorStageNumber = 1,//OrangeBlockにおけるステージ終了ボタンの色スプライト
                BlueBlockColorStageNumber = 2;//BlueBlockにおけるステージ終了ボタンの色スプライト

    // Start is called before the first frame update
    private void Start()
    {
        //ここから、各処理の初期化ですよ
        openingWave = GameObject.FindGameObjectWithTag("Wave").GetComponent<OpeningWave>();
        ExitButtonSource = this.gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
        ClickSound = Resources.Load("Sound/キャンセル9") as AudioClip;

        StageSelectText = GameObject.FindGameObjectWithTag("StageText").GetComponent<Text>();

        StageSelectScreen = GameObject.FindGameObjectWithTag("Stage");
    }

    // Update is called once per frame
    private void Update()
    {
        // ButtonPush sets the static StageStartFlag to 1, which also disables this button on the
        // next frame.
        if(openingWave.StageSelectFlag && OpeningWave.StageStartFlag == 0)
        {
            this.gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            this.gameObject.GetComponent<Button>().interactable = false;
        }

        // Once the button is pushed, the label is rewritten every frame, so any text set by
        // OutMouseEvent lasts at most one frame.
        if (ButtonPushFlag)
        {
            StageSelectText.text = "End The Game!";
        }

        // These are exact float comparisons, so while the screen sits between the three positions
        // the sprite keeps its last value.
        if (StageSelectScreen.transform.position.x == StageSelectMovePos * GreenBlockColorStageNumber)//GreenBlockの位置の時に行われる処理
        {
            this.gameObject.GetComponent<Image>().sprite = StageBlockSprite[GreenBlockColorStageNumber];
        }
        else if(StageSelectScreen.transform.position.x == StageSelectMovePos * OrangeBlockColorStageNumber)//OrangeBlockの位置の時に行われる処理
        {
            this.gameObject.GetComponent<Image>().sprite = StageBlockSprite[OrangeBlockColorStageNumber];
        }
        else if(StageSelectScreen.transform.position.x == StageSelectMovePos * BlueBlockColorStageNumber)//BlueBlockの位置の時に行われる処理
        {
            this.gameObject.GetComponent<Image>().sprite = StageBlockSprite[BlueBlockColorStageNumber];
        }
    }

    public void ButtonPush()//ボタンが押されたときに行われる処理
    {
        OpeningWave.StageStartFlag = 1;
        ExitButtonSource.PlayOneShot(ClickSound);
        ButtonPushFlag = true;
        // Invoke runs on scaled time, so the quit waits 0.25 s after the click sound has started.
        Invoke("GameClose", 0.25f);//0.25秒後に処理が行われるようにする
    }
    private void GameClose()//ゲームを終了する処理
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }

    public void MouseEnter()//ボタンにカーソルが乗った時に行われる処理
    {
        // Hover feedback is skipped while the button is disabled, so no text or sound change
        // happens during a stage start.
        if (this.gameObject.GetComponent<Button>().interactable == true)
        {
            StageSelectText.text = "End The Game?";
            ExitButtonSource.PlayOneShot(ButtonSound);
        }
    }
    public void OutMouseEvent()//ボタンからカーソルを離した時に行われる処理
    {
        StageSelectText.text = "StageSelect";
    }
}
