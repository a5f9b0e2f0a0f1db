/*
 * Drives the next-stage button: it shows the current stage number, lets itself and the title-back
 * button be pressed only once the wave reports StageClearFlag, and on click loads the scene named
 * Stage plus the next number one second later. It also writes static OpeningWave flags that
 * StageBGM and OpeningWave read, which is how the music changes at stages 11 and 21.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NextStageButton : MonoBehaviour
{
    [SerializeField] int StageNum;
    Text stageName;
    GameWaveScript wave;
    AudioSource ButtonSource;
    AudioClip ButtonSound;
    AudioClip ClickSound;
    bool NextStageFlag = false;
    Button TitleBackButton;
    TitleBackButton title;

    void Awake()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        StageNum = wave.StageNumber;
        //チュートリアルステージ以降のステージ最初の時にBGM変更
        if (StageNum == 11 || StageNum == 21)
        {
            // Resetting StageBGMFlag to 0 when stage 11 or 21 begins keeps StageBGM's Update from
            // destroying the music object in this new scene.
            OpeningWave.StageBGMFlag = 0;
        }
    }

    void Start()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        stageName = GameObject.FindGameObjectWithTag("StageText").GetComponent<Text>();

        // StageNum is re-read from the wave in Start, so the label follows the wave's value; e.g.
        // StageNumber 3 gives the text STAGE3.
        StageNum = wave.StageNumber;
        stageName.text = "STAGE" + StageNum;

        ButtonSource = this.gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
        ClickSound = Resources.Load("Sound/決定ボタンを押す43") as AudioClip;
        TitleBackButton = GameObject.FindGameObjectWithTag("TitleButton").GetComponent<Button>();
        title = GameObject.FindGameObjectWithTag("TitleButton").GetComponent<TitleBackButton>();
    }

    void Update()
    {
        //ステージクリアしたら次に進むボタンのみ押せるように
        if (wave.StageClearFlag == true)
        {
            GetComponent<Button>().interactable = true;
            TitleBackButton.interactable = true;
        }
        else
        {
            GetComponent<Button>().interactable = false;
            TitleBackButton.interactable = false;
        }

        //キーを押したら次のステージにいくまで押せないように
        if (NextStageFlag == true || title.TitleBackFlag == true)
        {
            GetComponent<Button>().interactable = false;
            TitleBackButton.interactable = false;
        }
    }

    //押したときの動き
    public void OnNextButtonClick()
    {
        ButtonSource.PlayOneShot(ClickSound);

        // The incremented number is what NextStageMove loads; e.g. from stage 10 it becomes 11,
        // which also triggers the music change below.
        StageNum++;
        NextStageFlag = true;
        OpeningWave.TutorialSkipFlag = 0;
        //チュートリアルの最後は演出長いのでここでBGM変更
        if (StageNum == 11 || StageNum == 21)
        {
            // StageBGMFlag 1 makes StageBGM destroy its persistent music object on its next
            // Update.
            OpeningWave.StageBGMFlag = 1;
        }
        // The scene load is delayed one second after the click sound starts.
        Invoke("NextStageMove", 1f);
    }

    void NextStageMove()
    {
        
        SceneManager.LoadScene("Stage" + StageNum);
    }
    public void MouseEnter()
    {
        // The hover sound plays only while the button is interactable.
        if (this.GetComponent<Button>().interactable)
            ButtonSource.PlayOneShot(ButtonSound);
    }
}
