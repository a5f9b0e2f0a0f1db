/*
 * Runs the title scene: it loads saved clear progress from two JSON files, then plays a timed
 * opening in which the player runs in, stops, spins, looks up, shrinks a block away, spins again
 * and runs on under a pulsing prompt. Update advances OpeningTime against a ladder of thresholds
 * that set pose flags, sounds and horizonal, which FixedUpdate turns into velocity. A key press
 * during the opening shows a skip prompt whose click jumps to the running state; a key press
 * afterwards slides the stage-select UI in. Static fields carry progress and flags across scenes.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class OpeningWave : MonoBehaviour
{
    GameObject Wizard;
    Rigidbody2D Playerrb;
    Animator Wizardanim;
    /// <summary>
    /// Horizontal speed used for horizonal, so running sets the velocity x to 1.8 and stopping sets
    /// it to 0.
    /// </summary>
    float PlayerSpeed = 1.8f;
    bool IdleFlag = false;
    bool RunFlag = false;
    bool LookUpFlag = false;
    bool AttackFlag = false;

    /// <summary>
    /// Written in Update and read in FixedUpdate, so a change takes effect on the next physics
    /// step.
    /// </summary>
    float horizonal;

    /// <summary>
    /// Filled in Start with x -1.7 and the player's current local y and z; OpeningSkip moves the
    /// player here.
    /// </summary>
    Vector3 PlayerSkipPos;   //スキップ時のポジション保存用

    /// <summary>
    /// Seconds that must pass between two shrink steps; at 60 frames per second a step lands every
    /// second frame, so ten steps take about 0.33 s.
    /// </summary>
    float ScaleDownTime = 0.03f;  //ブロック縮小するスピード
    bool BlockParticleFlag = false;
    bool BlockDeleteFlag = false;

    GameObject DeleteBlock;
    GameObject DeleteBlockParticle;
    Rigidbody2D DeleteBlockrb;
    Collider2D[] DeleteBlockCols;
    float BlockScaleDownTime;
    float ScaleDownParamX;
    float ScaleDownParamY;
    float ScaleDownParamZ;

    GameObject BlackBack;
    [SerializeField] GameObject ButtonPushUI;
    [SerializeField] GameObject SkipUI;
    /// <summary>
    /// Alpha change per fade step; going from 0 to 1 takes 40 steps.
    /// </summary>
    float FadeInOutSpeed = 0.025f;
    bool FadeInOutFlag = false;
    bool OpeningSkipFlag = true;
    Text ButtonPushUIText;

    //タイトルからStageへ
    bool TitleTranstionFlag = false;
    GameObject TitletransitionCollider;
    GameObject StageSelectUI;
    RectTransform StageSelectUIPos;
    Vector2 middlePos = new Vector2(0f,0f);
    /// <summary>
    /// Per transition step the title collider rises 10 / 20 = 0.5 units and the stage-select UI 10
    /// / 5 = 2 units.
    /// </summary>
    float TitletransitionVertical = 10f;
    float TitleTranstionTime;
    /// <summary>
    /// So small that a transition step happens on practically every frame.
    /// </summary>
    float TitleTranstionOverTime = 0.0001f;
    float StageSelectTranstionOverPos;
    /// <summary>
    /// The y at which StageSelectStart places the title collider.
    /// </summary>
    float TitleTranstionOverPos = 50f;
    /// <summary>
    /// Read by StageChangeArrowScript to decide whether its arrows can be pressed.
    /// </summary>
    public bool StageSelectFlag = false;

    //Tutorial1ブロック変更用
    GameObject TitleBlock;
    GameObject GroundBlock;

    //SE用
    AudioSource BGM;
    bool BGMFlag = false;
    bool BlockSoundFlag = false;
    bool DeleteSoundFlag = false;
    [SerializeField] AudioClip PlayerRunSound;
    [SerializeField] AudioClip BlockSound;
    [SerializeField] AudioClip DeleteSound;
    [SerializeField] AudioClip PlayerRolSound;
    [SerializeField] AudioClip SkipSound;
    [SerializeField] AudioClip StartSound;

    float PlayerRolTime;
    bool PlayerRolStartFlag;
    bool PlayerRolFlag = false;
    float PlayerRolSoundVolume = 0.3f;
    /// <summary>
    /// The spin plays at volume 0.3; at every other time the player's AudioSource is set back to
    /// 0.6.
    /// </summary>
    float PlayerDefaltSoundVolume = 0.6f;

    AudioSource PlayerAudioSource;
    AudioSource BlockAudioSource;
    AudioSource WaveAudioSource;

    float ButtonPushUITime;
    float SkipUITime;
    float SkipIntervalTime;
    float PlayerRunSoundTime;
    /// <summary>
    /// Footsteps play every 0.24 s while running.
    /// </summary>
    float PlayerRunSoundOverTime = 0.24f;

    GameObject OfterText;
    //オープニング経過時間
    [SerializeField] float OpeningTime;

    /// <summary>
    /// All thresholds below are in seconds of OpeningTime and are checked in ascending order every
    /// frame, so each later step overrides the flags set by earlier ones.
    /// </summary>
    float OpeningStartTime = 0.5f;
    //プレイヤー停止タイミング
    float PlayerStopTime = 4f;
    //プレイヤー回転タイミング
    float PlayerRolStartTime = 4.5f;
    /// <summary>
    /// PlayerRol resets this to 0.2 before the block is deleted and 0.4 after.
    /// </summary>
    float PlayerRolOverTime = 0.2f;
    //プレイヤー上見上げモーションタイミング
    float PlayerLookUpTime = 5.5f;
    //プレイヤーブロック破壊モーションタイミング
    float PlayerBlockEraseTime = 6.5f;
    //ブロック落下終了タイミング
    float BlockFallEndTime = 7.1f;
    ////プレイヤー回転（無音状態）終了タイミング
    float PlayerIntervalTime = 8.3f;
    //プレイヤー走り始めタイミング
    float PlayerRunTime = 9.3f;
    //ボタンおすUI出現タイミング
    float ButtonPushUIOverTime = 0.03f;
    //スキップボタン表示タイミング
    float SkipUIOverTime = 2f;
    //ボタンクリック操作インターバル
    float SkipIntervalOverTime = 0.2f;



    //ステージクリアしたかを保存するための静的な変数
    //OpeningWave内の初期設定のみに使用、ほかの場所で使う際は変更(staticがついてないとセーブされない)
    public static int StageClearNumber = 0;
    /// <summary>
    /// StageClearLastNumber chooses both the stage-select scroll page and the block sprite index in
    /// Start.
    /// </summary>
    public static int StageClearLastNumber = 0;
    public static int StageBGMFlag = 0;
    /// <summary>
    /// Read by StageChangeArrowScript; the arrows only work while it is 0, and the stage-select
    /// return path clears it.
    /// </summary>
    public static int StageStartFlag = 0;
    bool StageStartFlagReset = false;
    /// <summary>
    /// Set to 1 to make the next Update skip straight to stage select; that Update sets it back to
    /// 0.
    /// </summary>
    public static int StageSelectBackFlag = 0;
    /// <summary>
    /// ResetButton sets this to 1 before reloading a scene; NextStageButton and the stage-select
    /// return path here set it back to 0.
    /// </summary>
    public static int TutorialSkipFlag = 0;

    int StageClearNumberChecker;

    int LastStageClearNumberChecker;

    GameObject StageSelectScreen  ;
    /// <summary>
    /// Width of one stage-select page; the same 205 is the page width in StageChangeArrowScript.
    /// </summary>
    float StageSelectMovePos = 205f;

    [SerializeField] Sprite[] StageBlockSprite;


    private void Awake()
    {
        StageClearNumberChecker = StageClearNumber;
        LastStageClearNumberChecker = StageClearLastNumber;
    }

    void Start()
    {
        //セーブされているステージクリア情報
        string filePath = Application.persistentDataPath + "/savefile.json";
        string filePath2 = Application.persistentDataPath + "/LastClearsavefile.json";

        // Without the file progress falls back to 0; the JSON must match SaveData, whose
        // StageSaveNumber is copied.
        if (File.Exists(filePath))
        {
            string jsonstr = File.ReadAllText(filePath);
            SaveData data = JsonUtility.FromJson<SaveData>(jsonstr);
            StageClearNumber = data.StageSaveNumber;
        }
        else
        {
            StageClearNumber = 0;
        }

        // Same fallback for the last-cleared value, read through SaveData2.LastStageSaveNumber.
        if (File.Exists(filePath2))
        {
            string jsonstr = File.ReadAllText(filePath2);
            SaveData2 data = JsonUtility.FromJson<SaveData2>(jsonstr);
            StageClearLastNumber = data.LastStageSaveNumber;
        }
        else
        {
            StageClearLastNumber = 0;
        }

        //必要なオブジェクトを取得
        Wizard = GameObject.FindGameObjectWithTag("Player");
        Playerrb = Wizard.GetComponent<Rigidbody2D>();
        Wizardanim = Wizard.GetComponent<Animator>();
        PlayerSkipPos = new Vector3(-1.7f, Wizard.transform.localPosition.y, Wizard.transform.localPosition.z);

        //タイトルブロック
        DeleteBlock = GameObject.FindGameObjectWithTag("DeleteBlock");
        // The particle effect must be DeleteBlock's first child; it is switched on at the
        // block-erase step.
        DeleteBlockParticle = DeleteBlock.transform.GetChild(0).gameObject;
        TitleBlock = GameObject.FindGameObjectWithTag("TitleBlock");
        DeleteBlockrb = DeleteBlock.GetComponent<Rigidbody2D>();
        DeleteBlockCols = DeleteBlock.GetComponents<Collider2D>();

        //チュートリアル最初ステージ用ブロック
        GroundBlock = GameObject.FindGameObjectWithTag("Block");
        

        //ブロック縮小用変数
        ScaleDownParamX = DeleteBlock.transform.localScale.x / 10f;
        ScaleDownParamY = DeleteBlock.transform.localScale.y / 10f;
        ScaleDownParamZ = DeleteBlock.transform.localScale.z / 10f;

        //背景が黒の四角や画面下のボタンUIを
        BlackBack = GameObject.FindGameObjectWithTag("BlackBack");
        ButtonPushUIText = ButtonPushUI.GetComponent<Text>();

        TitletransitionCollider = GameObject.FindGameObjectWithTag("TitleUI");
        StageSelectUI = GameObject.FindGameObjectWithTag("StageUI");
        StageSelectUIPos = StageSelectUI.GetComponent<RectTransform>();

        BGM = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
        PlayerAudioSource = Wizard.GetComponent<AudioSource>();
        BlockAudioSource = TitleBlock.GetComponent<AudioSource>();
        WaveAudioSource = this.gameObject.GetComponent<AudioSource>();

        OfterText = GameObject.FindGameObjectWithTag("OfferText");

        StageSelectScreen = GameObject.FindGameObjectWithTag("Stage");
        // Scrolls the stage-select strip to page StageClearLastNumber; e.g. 2 gives x = 410.
        StageSelectScreen.transform.position = new  Vector3(StageSelectMovePos * StageClearLastNumber, StageSelectScreen.transform.position.y, StageSelectScreen.transform.position.z);

        // StageBlockSprite needs an entry at index StageClearLastNumber for all three blocks.
        DeleteBlock.GetComponent<SpriteRenderer>().sprite = StageBlockSprite[StageClearLastNumber];
        TitleBlock.GetComponent<SpriteRenderer>().sprite = StageBlockSprite[StageClearLastNumber];
        GroundBlock.GetComponent<SpriteRenderer>().sprite = StageBlockSprite[StageClearLastNumber];
    }

    private void FixedUpdate()
    {
        //プレイヤーの移動
        Playerrb.velocity = new Vector2(horizonal, Playerrb.velocity.y);

    }

    void Update()
    {
        //ステージ選択画面から戻ってきたとき用のフラグ
        if(StageSelectBackFlag == 1)
        {
            if(BGMFlag == false)
            {
                BGM.Play();
                BGMFlag = true;
            }
            OfterText.SetActive(false);
            Destroy(BlackBack);
            OpeningSkipFlag = false;
            //StarFlagのリセットはシーン遷移するたびに1回だけにしたいため、この書き方
            if (StageStartFlagReset==false)
            {
                // Also restores normal time flow and clears the start and tutorial-skip flags.
                Time.timeScale = 1f;
                StageStartFlag = 0;
                TutorialSkipFlag = 0;
                StageStartFlagReset = true;
            }

            StageSelectStart();
            StageSelectBackFlag = 0;
        }

        //オープニングが終わり次第実行される
        if (TitleTranstionFlag == true|| StageSelectFlag == true)
        {
            // While transitioning or on stage select, the player is held idle and OpeningTime is
            // zeroed each frame, so none of the threshold steps below can fire.
            horizonal = 0f;
            IdleFlag = true;
            RunFlag = false;
            LookUpFlag = false;
            ////開幕用のプレイヤーの動きがこれ以上こないように
            OpeningTime = 0f;
            ButtonPushUI.SetActive(false);

            if (TitleTranstionFlag == true)
            {
                StageSelecttransition();
                if (Input.anyKeyDown)
                {
                    SkipUI.SetActive(true);
                }
            }

        }
        else
        {
            // Outside those states the timer grows and drives the threshold ladder below.
            OpeningTime = OpeningTime + Time.deltaTime;
        }

        PlayerAnimControll();


        // Spinning uses the quieter volume; when not spinning the rotation and spin timer are
        // reset every frame.
        if (PlayerRolStartFlag == true)
        {
            PlayerAudioSource.volume = PlayerRolSoundVolume;
            PlayerRolTime = PlayerRolTime + Time.deltaTime;
            PlayerRol();
        } 
        else
        {
            PlayerAudioSource.volume = PlayerDefaltSoundVolume;
            Wizard.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            PlayerRolTime = 0f;
        }

        // During the opening a key press shows the skip prompt; after it, ButtonPushUITime
        // accumulates for the prompt fade.
        if(OpeningSkipFlag == true)
        {
            if (Input.anyKeyDown)
            {
                SkipUI.SetActive(true);
            }
        }
        else
        {
            ButtonPushUITime = ButtonPushUITime + Time.deltaTime;
        }

        // The skip prompt stays up for 2 s and accepts a left click only after 0.2 s, so the click
        // that opened it cannot also confirm it in the same frame.
        if (SkipUI.activeSelf == true)
        {
            SkipIntervalTime = SkipIntervalTime + Time.deltaTime;
            SkipUITime = SkipUITime + Time.deltaTime;

            if (OpeningSkipFlag == true)
            {
                if (Input.GetMouseButtonDown(0) && SkipIntervalTime > SkipIntervalOverTime)
                {
                    WaveAudioSource.PlayOneShot(SkipSound);
                    SkipUI.SetActive(false);
                    OpeningSkip();
                }
            }
            if (TitleTranstionFlag == true)
            { 
                if (Input.GetMouseButtonDown(0) && SkipIntervalTime > SkipIntervalOverTime)
                {
                    WaveAudioSource.PlayOneShot(SkipSound);
                    SkipUI.SetActive(false);
                    // During the title transition a confirmed click sets StageSelectBackFlag,
                    // which the next Update handles by jumping straight to stage select.
                    StageSelectBackFlag = 1;
                }
            }

            if (SkipUITime > SkipUIOverTime)
            {
                SkipUITime = 0f;
                SkipIntervalTime = 0f;
                SkipUI.SetActive(false);
            }
        }
        else
        {
            SkipIntervalTime = 0f;
            SkipUITime = 0f;
        }

        // Worked case: at 5.0 s the run step sets horizonal to 1.8, the stop step then sets it
        // back to 0, and the spin flag is on.
        if (OpeningTime > OpeningStartTime)
        {
            RunFlag = true;
            horizonal = 1f * PlayerSpeed;
        }
        if (OpeningTime > PlayerStopTime)
        {
            RunFlag = false;
            IdleFlag = true;
            horizonal = 0f;
        }
        if (OpeningTime > PlayerRolStartTime)
        {
            PlayerRolStartFlag = true;
        }
        if (OpeningTime > PlayerLookUpTime)
        {
            PlayerRolStartFlag = false;
            IdleFlag = false;
            LookUpFlag = true;
        }
        if (OpeningTime > PlayerBlockEraseTime)
        {
            LookUpFlag = false;
            IdleFlag = true;
            // The particle and attack trigger fire once; BlockDelete is called every frame until
            // it sets BlockDeleteFlag.
            if (BlockParticleFlag == false)
            {
                AttackFlag = true;
                DeleteBlockParticle.SetActive(true);
                BlockParticleFlag = true;
            }
            if (BlockDeleteFlag == false)
            {
                BlockDelete();
            }
        }
        if (OpeningTime > BlockFallEndTime)
        {
            if (BlockSoundFlag == false)
            {
                BlockAudioSource.PlayOneShot(BlockSound);
                BlockSoundFlag = true;
            }

            LookUpFlag = false;
            IdleFlag = true;
            //背景の黒四角消す
            Destroy(BlackBack);
            // Together with the next step, the player spins again between 7.1 s and 8.3 s.
            PlayerRolStartFlag = true;
        }
        if (OpeningTime > PlayerIntervalTime)
        {
            PlayerRolStartFlag = false;
        }
        //プレイヤーが走る
        if (OpeningTime > PlayerRunTime)
        {
            if (BGMFlag == false)
            {
                BGM.Play();
                BGMFlag = true;
            }
            // OpeningTime is pulled back to 9.3 every frame, so it stays just past the last
            // threshold and this step keeps running.
            OpeningTime = PlayerRunTime;
            OpeningSkipFlag = false;
            ButtonPushUI.SetActive(true);
            SkipUI.SetActive(false);
            IdleFlag = false;
            RunFlag = true;
            horizonal = 1f * PlayerSpeed;
            //画面下のボタンを押して～のUIが徐々に消えるように
            ButtonPushUIFade();

            // A key press here starts the title transition; from the next frame Update holds the
            // player idle.
            if (Input.anyKeyDown)
            {
                WaveAudioSource.PlayOneShot(StartSound);
                TitleTranstionFlag = true;
            }
            
        }

       
    }
    /// <summary>
    /// Applies the pose flags in the order idle, run, look-up, each clearing all pose bools first,
    /// so when several are true the last one applied wins. Running also plays the footstep clip
    /// every 0.24 s, and AttackFlag fires the attack trigger once and then clears itself.
    /// </summary>
    private void PlayerAnimControll()
    {
        if (IdleFlag == true)
        {
            ResetAnimation();
            Wizardanim.SetBool("idle", true);
        }

        if (RunFlag == true)
        {
            ResetAnimation();
            Wizardanim.SetBool("isRun", true);

            PlayerRunSoundTime = PlayerRunSoundTime + Time.deltaTime;
            if (PlayerRunSoundTime > PlayerRunSoundOverTime)
            {
                PlayerAudioSource.PlayOneShot(PlayerRunSound);
                PlayerRunSoundTime = 0f;
            }
        }
        else
        {
                PlayerRunSoundTime = 0f;
        }

        if (LookUpFlag == true)
        {
            ResetAnimation();
            Wizardanim.SetBool("isLookUp", true);
        }

        if (AttackFlag == true)
        {
            Wizardanim.SetTrigger("attack");
            AttackFlag = false;
        }
    }

    /// <summary>
    /// Clears every pose bool so that only the one set right after it is active.
    /// </summary>
    private void ResetAnimation()
    {
        Wizardanim.SetBool("isLookUp", false);
        Wizardanim.SetBool("isRun", false);
        Wizardanim.SetBool("isJump", false);
        Wizardanim.SetBool("idle", false);
    }

    /// <summary>
    /// Runs every frame during the block-erase step until BlockDeleteFlag is set: it plays the
    /// delete sound once, disables all the block's colliders and freezes its body, then shrinks it
    /// by one tenth of its starting scale per ScaleDownTime until the scale reaches zero and the
    /// block is destroyed.
    /// </summary>
    private void BlockDelete()
    {
        if (DeleteSoundFlag == false)
        {
            PlayerAudioSource.PlayOneShot(DeleteSound);
            DeleteSoundFlag = true;
        }
        //当たり判定が起こらないように
        for (int i = 0; i < DeleteBlockCols.Length; i++)
        {
            DeleteBlockCols[i].enabled = false;
        }

        DeleteBlockrb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;

        BlockScaleDownTime = BlockScaleDownTime + Time.deltaTime;
        //ブロック縮小処理
        if (BlockScaleDownTime > ScaleDownTime)
        {
            DeleteBlock.transform.localScale = DeleteBlock.transform.localScale - new Vector3(ScaleDownParamX, ScaleDownParamY, ScaleDownParamZ);
            BlockScaleDownTime = 0f;
        }

        //完全に縮小されたらブロック破壊
        if (DeleteBlock.transform.localScale == Vector3.zero)
        {
            Destroy(DeleteBlock);
            BlockDeleteFlag = true;
        }
    }

    /// <summary>
    /// Moves the prompt's alpha by 0.025 each time ButtonPushUITime passes 0.03 s, raising it while
    /// FadeInOutFlag is false and lowering it while it is true; the flag flips at alpha 0 and 1, so
    /// one full swing of 40 steps takes at least 1.2 s.
    /// </summary>
    private void ButtonPushUIFade()
    {
        if (ButtonPushUITime > ButtonPushUIOverTime && FadeInOutFlag == false)
        {
            ButtonPushUIText.color = ButtonPushUIText.color + new Color(0f, 0f, 0f, FadeInOutSpeed);
            ButtonPushUITime = 0f;
        }
        else if (ButtonPushUITime > ButtonPushUIOverTime && FadeInOutFlag == true)
        {
            ButtonPushUIText.color = ButtonPushUIText.color - new Color(0f, 0f, 0f, FadeInOutSpeed);
            ButtonPushUITime = 0f;
        }

        if (ButtonPushUIText.color.a <= 0f)
        {
            FadeInOutFlag = false;
        }
        else if (ButtonPushUIText.color.a >= 1f)
        {
            FadeInOutFlag = true;
        }
    }

    
    /// <summary>
    /// Flips the player between 0 and 180 degrees around Y, playing the spin sound each time, every
    /// 0.2 s before the block is gone and every 0.4 s after; Update advances PlayerRolTime and each
    /// flip resets it.
    /// </summary>
    private void PlayerRol()
    {
        if (BlockDeleteFlag == false)
        {
            PlayerRolOverTime = 0.2f;
        }
        else
        {
            PlayerRolOverTime = 0.4f;
        }

        if (PlayerRolTime > PlayerRolOverTime && PlayerRolFlag == false)
        {
            PlayerAudioSource.PlayOneShot(PlayerRolSound);
            Wizard.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            PlayerRolTime = 0f;
            PlayerRolFlag = true;
        }
        else if(PlayerRolTime > PlayerRolOverTime && PlayerRolFlag == true)
        {
            PlayerAudioSource.PlayOneShot(PlayerRolSound);
            Wizard.transform.rotation = Quaternion.Euler(0f,0f, 0f);
            PlayerRolTime = 0f;
            PlayerRolFlag = false;
        }
    }

    /// <summary>
    /// Jumps to the state the opening reaches at PlayerRunTime: the block sound, particle and
    /// delete steps are marked done so they never fire, the backdrop and the block are destroyed,
    /// and the player is moved to PlayerSkipPos. The run step then starts the music and the prompt
    /// on the next frame.
    /// </summary>
    private void OpeningSkip()
    {
        BlockSoundFlag = true;
        BlockParticleFlag = true;
        BlockDeleteFlag = true;
        OpeningTime = PlayerRunTime;
        IdleFlag = false;
        LookUpFlag = false;
        RunFlag = true;
        Destroy(BlackBack);
        Destroy(DeleteBlock);
        Wizard.transform.position = PlayerSkipPos;
    }
    /// <summary>
    /// Every frame moves the title collider up 0.5 and the stage-select UI up 2 units; once the
    /// UI's y passes StageSelectTranstionOverPos it calls StageSelectStart and ends the transition.
    /// </summary>
    private void StageSelecttransition()
    {
        OfterText.SetActive(false);
        TitleTranstionTime = TitleTranstionTime + Time.deltaTime;

        if (TitleTranstionTime > TitleTranstionOverTime)
        {
            TitletransitionCollider.transform.position = TitletransitionCollider.transform.position + new Vector3(0f, TitletransitionVertical / 20f, 0f);
            StageSelectUI.transform.position = StageSelectUI.transform.position + new Vector3(0f, TitletransitionVertical / 5f, 0f);
            TitleTranstionTime = 0f;
        }

        if (StageSelectUI.transform.position.y > StageSelectTranstionOverPos)
        {
            StageSelectStart();
            TitleTranstionTime = 0f;
            TitleTranstionFlag = false;
        }
    }

    /// <summary>
    /// Snaps to the final layout: both prompts are hidden, the title collider is placed at y 50
    /// with its local x and z, the stage-select UI is centred, and StageSelectFlag is set, which
    /// keeps Update in its idle branch and lets the stage arrows work.
    /// </summary>
    private void StageSelectStart()
    {
        TitleTranstionTime = 0f;
        ButtonPushUI.SetActive(false);
        SkipUI.SetActive(false);
        TitletransitionCollider.transform.position = new Vector3(TitletransitionCollider.transform.localPosition.x, TitleTranstionOverPos, TitletransitionCollider.transform.localPosition.z);
        StageSelectUIPos.anchoredPosition = middlePos;
        StageSelectFlag = true;
    }

}
