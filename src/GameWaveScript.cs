/*
 * Controls the flow of a stage. It plays the sliding start banner and toggles pause with Escape or
 * PageDown, switching the pause UI and the time scale. After the player dies it shows the miss
 * banner and reloads the scene. On clear it shows the clear banner and writes progress to JSON
 * files. Block scripts read the public StartFlag and PauseFlag to refuse input during the intro
 * and pause. Progress is kept in static fields on OpeningWave and saved under
 * Application.persistentDataPath.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// JsonUtility writes the public fields of a Serializable class, so each save file holds a single
/// number.
/// </summary>
[System.Serializable]
class SaveData//ステージセーブ用クラス
{
    public int StageSaveNumber;
}
[System.Serializable]
class SaveData2//鍵を持っている時のステージセーブ用クラス
{
    public int LastStageSaveNumber;
}

/*
 # 全体を通して行う処理用スクリプト #
 */
public class GameWaveScript : MonoBehaviour
{
    //UI系
    [SerializeField]
    private GameObject StartUI, MissUI, ClearUI, PauseUI;
    [SerializeField]
    private RectTransform StartTextPos, MissTextPos, ClearTextPos;
    /// <summary>
    /// PauseFlag mirrors whether the pause UI is open; block scripts stop allowing breaks while it
    /// is set.
    /// </summary>
    public bool PauseFlag;//ポーズ用フラグ
    public bool StartFlag;//スタートフラグ
    private float StartTime;//スタートテキストを表示する時間
    private float TextSpeed = 80;//テキストの速度
    private Vector2 middlePos = new Vector2(0, 0);//ミス時と、ゲームスタートのUI座標初期化用

    //プレイヤー系
    private GameObject Wizard;//プレイヤー取得用
    private WizardScript wizard;//プレイヤーのスクリプト取得用
    /// <summary>
    /// Counts scaled seconds since death. The miss banner waits one second and the scene reset
    /// comes after two.
    /// </summary>
    private float DeadTime;//プレイヤーが死んでいると確定する前にステージをリセットしないように調整する用

    //ステージ系
    public int StageNumber;//ステージ番号
    public bool StageClearFlag;//クリア判断用

    //音系
    private AudioSource StageSource;//シーンに何かつけなければならない
    private AudioClip StartSound, ClearSound, MissSound, GameBackSound;//ゲームが始まるときの音
    private float DefaltVolume = 0.29f,//通常時の音量
                 PauseBackVolume = 1f,//ポーズ画面に行くときの音量
                 MissVolume = 0.72f;//ミス時の音量
    /// <summary>
    /// Each flag makes its sound play once per event instead of every frame.
    /// </summary>
    private bool StartSoundFlag, ClearSoundFlag, MissSoundFlag, GameBackSoundFlag;//各UIの音確認用

    private TitleBackButton PauseTitleBack;//ポーズタイトルボタンのスクリプト取得用

    //ステージクリア
    private int GreenBlockStageClearNumber = 10,
                OrangeBlockStageClearNumber = 20,
                BlueBlockStageClearNumber = 30;

    //ステージクリア時のステージ番号
    private int GreenBlockStageNumber = 0,
                OrangeBlockStageNumber = 1,
                BlueBlockStageNumber = 2;

    //最初の呼び出し
    private void Awake()
    {
        // Time.timeScale is global and survives scene loads, so it is set back to 1 before the
        // start banner relies on deltaTime.
        Time.timeScale = 1f;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartFlag = true;
        StartUI.SetActive(true);
        Wizard = GameObject.FindGameObjectWithTag("Player");

        wizard = Wizard.GetComponent<WizardScript>();

        //音準備
        this.gameObject.AddComponent<AudioSource>();
        StageSource = this.gameObject.GetComponent<AudioSource>();
        StageSource.playOnAwake = false;
        StageSource.volume = DefaltVolume;
        StartSound = Resources.Load("Sound/決定、ボタン押下4") as AudioClip;
        ClearSound = Resources.Load("Sound/coingame") as AudioClip;
        MissSound = Resources.Load("Sound/しょげる") as AudioClip;
        GameBackSound = Resources.Load("Sound/キャンセル4") as AudioClip;
        // The pause UI must contain PausePanel/TitleButton carrying a TitleBackButton, or Start
        // fails here.
        PauseTitleBack = PauseUI.transform.Find("PausePanel/TitleButton").GetComponent<TitleBackButton>();
    }

    // Update is called once per frame
    void Update()
    {
        // GameSetup runs every frame until it clears StartFlag at 2.25 s.
        if (StartFlag == true)
        {
            GameSetup();
        }

        if (wizard.DeadFlag == true)
        {
            GameOver();
        }

        // StageClear runs every frame while ClearFlag holds, so the last-clear file is written
        // again on each of those frames.
        if (wizard.ClearFlag == true)
        {
            if (!ClearSoundFlag)
            {
                StageSource.PlayOneShot(ClearSound);
                ClearSoundFlag = true;
            }

            StageClear();
        }

        // Pause is only available during play: not during the intro, after a clear or death, or
        // while an object tagged Tutorial exists.
        if (!StartFlag && !wizard.ClearFlag && !wizard.DeadFlag && !GameObject.FindGameObjectWithTag("Tutorial"))
        {
            //ポーズ呼び出し
            if ((!PauseTitleBack.TitleBackFlag && Input.GetKeyDown(KeyCode.Escape) || !PauseTitleBack.TitleBackFlag && Input.GetKeyDown(KeyCode.PageDown)))
            {
                // The same key both opens and closes the pause UI; the resume button closes it by
                // deactivating the UI directly.
                PauseUI.SetActive(!PauseUI.activeSelf);
            }
            //ポーズUIが開いたらしていること
            if (PauseUI.activeSelf == true)
            {
                // With timeScale 0, deltaTime-based timers stop, but Update still runs, so this
                // key check keeps working.
                Time.timeScale = 0f;
                GameBackSoundFlag = true;
                PauseFlag = true;
            }
            else
            {
                // GameBackSoundFlag, set while paused, makes the resume sound play once on the
                // first frame after the UI closes. The volume raised here stays at 1 until a miss
                // or clear changes it.
                if (GameBackSoundFlag)
                {
                    StageSource.volume = PauseBackVolume;
                    StageSource.PlayOneShot(GameBackSound);
                    GameBackSoundFlag = false;
                }
                Time.timeScale = 1f;
                PauseFlag = false;
            }
        }
    }

    private void GameSetup()//ゲームのセットアップ
    {
        
        StartTime += Time.deltaTime;
        // The banner starts left of centre and moves right by TextSpeed / 3, about 26.7 units per
        // frame rather than per second, until it passes x = 0.
        if (StartTextPos.anchoredPosition.x < 0)//StartTextが左端を超えるまでに行うところ
        {
            if(!StartSoundFlag)
            {
                StageSource.PlayOneShot(StartSound);
                StartSoundFlag = true;
            }
            StartTextPos.position += new Vector3(TextSpeed/3f, 0, 0);
        }
        else if (StartTime < 1.5f && StartTextPos.anchoredPosition.x > 0f)
        {
            // After an overshoot the banner snaps to centre and stays there until 1.5 s.
            StartTextPos.anchoredPosition = middlePos;
        }

        if (StartTime >= 1.5f)//1.5秒経ったら行われるところ．左端を超えてから1秒しか表示されないように
        {
            // From 1.5 s onward the banner slides off to the right at the same per-frame speed.
            StartTextPos.position += new Vector3(TextSpeed/3f, 0, 0);
        }

        if (StartTime >= 2.25f)//2.25秒経ったら行うところ．中央から左端出きるまでに0.75秒かからないので，左端にスタートテキストが移動したら，終了するようにする
        {
            StartUI.SetActive(false);
            StartFlag = false;
            StartTime = 0;
        }
    }

    private void GameReset()//ゲームリセット用
    {

        // Reloading the active scene rebuilds every object, so per-stage flags start over, while
        // static fields on OpeningWave keep their values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void GameOver()//ミスしたときの処理
    {
        //最初に降ってくるブロックを動かさないようにする
        OpeningWave.TutorialSkipFlag = 1;

        // TutorialSkipFlag on OpeningWave is set to 1 on every frame this runs.
        DeadTime += Time.deltaTime;
        if (DeadTime > 1)
        {
            if (!MissSoundFlag)
            {
                StageSource.volume = MissVolume;
                StageSource.PlayOneShot(MissSound);
                MissSoundFlag = true;
            }
            MissUI.SetActive(true);
            if (MissTextPos.anchoredPosition.y < 0f)
            {
                // The miss banner rises by TextSpeed / 4 = 20 units per frame until its y passes
                // 0, then snaps to centre.
                MissTextPos.position += new Vector3(0, (TextSpeed / 4f), 0);
            }
            else if (MissTextPos.anchoredPosition.y > 0f)
            {
                MissTextPos.anchoredPosition = middlePos;
            }
        }

        if (DeadTime > 2)//MissTextが0座標を超えてから1秒経ったら行うところ．
        {
            MissUI.SetActive(false);
            // LoadScene finishes on a later frame, so the following lines still run on this
            // object.
            GameReset();
            DeadTime = 0;
            wizard.DeadFlag = false;
        }
    }
    private void StageClear()//ステージクリアしたときの処理
    {
        // Restores the normal volume after a pause or a miss may have raised it.
        StageSource.volume = DefaltVolume;
        ClearUI.SetActive(true);
        if (ClearUI.activeSelf == true)
        {
            // The clear banner slides left by TextSpeed / 8 = 10 units per frame. StageClearFlag
            // is set only once the banner has passed centre and snapped back.
            if (ClearTextPos.anchoredPosition.x > 0f)
            {
                ClearTextPos.position -= new Vector3(TextSpeed / 8f, 0, 0);
            }
            else if(ClearTextPos.anchoredPosition.x < 0f)
            {
                ClearTextPos.anchoredPosition = middlePos;
                StageClearFlag = true;
            }
        }

        //スタートボタンで，最初から順番にステージが出れるようにする
        if(StageNumber <= GreenBlockStageClearNumber)
        {
            // Stages up to 10 map to group 0, stages 11 to 20 to group 1, and stages 21 to 30 to
            // group 2; for example, stage 14 stores 1. Stage numbers above 30 write nothing.
            OpeningWave.StageClearLastNumber = GreenBlockStageNumber;
            SaveData2 Data2 = new SaveData2();
            Data2.LastStageSaveNumber = OpeningWave.StageClearLastNumber;
            string json2 = JsonUtility.ToJson(Data2);
            // File.WriteAllText replaces the whole file each time.
            File.WriteAllText(Application.persistentDataPath + "/LastClearsavefile.json", json2);
        }
        else if(StageNumber > GreenBlockStageClearNumber && StageNumber <= OrangeBlockStageClearNumber)
        {
            OpeningWave.StageClearLastNumber = OrangeBlockStageNumber;
            SaveData2 Data2 = new SaveData2();
            Data2.LastStageSaveNumber = OpeningWave.StageClearLastNumber;
            string json2 = JsonUtility.ToJson(Data2);
            File.WriteAllText(Application.persistentDataPath + "/LastClearsavefile.json", json2);
        }
        else if(StageNumber > OrangeBlockStageClearNumber && StageNumber <= BlueBlockStageClearNumber)
        {
            OpeningWave.StageClearLastNumber = BlueBlockStageNumber;
            SaveData2 Data2 = new SaveData2();
            Data2.LastStageSaveNumber = OpeningWave.StageClearLastNumber;
            string json2 = JsonUtility.ToJson(Data2);
            File.WriteAllText(Application.persistentDataPath + "/LastClearsavefile.json", json2);
        }

        //セーブ用処理
        if (OpeningWave.StageClearNumber <= StageNumber)
        {
            // Progress only rises. Clearing stage 5 when StageClearNumber is 3 stores 6, while
            // replaying stage 2 leaves it unchanged. After the first write the condition is false,
            // so this runs once per clear.
            OpeningWave.StageClearNumber = StageNumber + 1;
            SaveData data = new SaveData();
            data.StageSaveNumber = OpeningWave.StageClearNumber;
            string json = JsonUtility.ToJson(data);
            File.WriteAllText(Application.persistentDataPath + "/savefile.json", json);
        }
    }
}
