/*
 * Drives a breakable block. Each frame it decides whether the block may be broken, and while it is
 * hovered and breakable it turns grey and plays a hover sound. On left click it spends one MP,
 * shows the child particle, disables its colliders, freezes its body and shrinks it away until it
 * is destroyed. The public flags OnMouseFlag, BlockBreakFlag, BlockFallFlag and BlockScaleDownFlag
 * are shared with the child frame scripts, which read them every frame. Start needs objects tagged
 * MP, Player and Wave, and a first child to use as the particle.
 */
using UnityEngine;

/*
 # ブロック壊せる用処理. 吹っ飛ぶ, 接地音などの処理 #
 */
public class BlockScript : MonoBehaviour
{
    public bool OnMouseFlag;//マウス上に乗っているかのフラグ
    private MPScript mp;//MPスクリプト取得用
    private WizardScript wizard;//Wizardスクリプト取得用
    private GameWaveScript wave;//GameWaveスクリプト取得用

    public bool BlockFallFlag;//ブロックが落ちているか確認用フラグ
    public bool BlockBreakFlag;//ブロックが破壊できるか確認用フラグ
    private Color BreakColor;//壊せるときの色
    private Color WhiteColor;//壊せない時の色

    private Rigidbody2D Blockrb;//Blockのrb取得用
    /// <summary>
    /// Any speed above 0.15 counts as falling. BlockFallSpeed is only refreshed during active play,
    /// so during pause or the start intro it keeps its last value.
    /// </summary>
    private float BlockFallOverSpeed = 0.15f;//ブロックが落ちているかいないかを判断する速度
    [SerializeField]
    private float BlockFallSpeed;//ブロックが落ちているスピード

    private GameObject BlockParticle;//ブロック破壊時に出るパーティクル．ブロック破壊時に呼び出す
    private Collider2D[] BlockCols;//ブロック破壊時に判定をなくす用Collider2D

    private float ScaleDownTime = 0.03f, BlockScaleDownTime;//ブロックのコライダーが縮小するまでに必要な時間
    private float ScaleDownParamX, ScaleDownParamY, ScaleDownParamZ;//縮小するときに使う値
    public bool BlockScaleDownFlag;//縮小フラグ．ブロックの判定が消えた時に役立てる

    //音フラグ
    private AudioSource BlockSource;//ブロックに付いているAudioSource
    private AudioClip BlockClickSound,//ブロックを選択したときになる音
                      BlockGroundSound;//ブロック接地音
    private bool BlockClickSoundFlag;//ブロック選択音が二回なり続けるのを防ぐ
    [SerializeField]
    private bool TutorialBlockFlag;//チュートリアルイベント用

    // Start is called before the first frame update
    private void Start()
    {
        //程よく初期化における各処理
        mp = GameObject.FindGameObjectWithTag("MP").GetComponent<MPScript>();
        wizard = GameObject.FindGameObjectWithTag("Player").GetComponent<WizardScript>();
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        Blockrb = this.gameObject.GetComponent<Rigidbody2D>();
        BlockCols = this.gameObject.GetComponents<Collider2D>();

        // The particle must be the first child in the hierarchy; it is switched on when the block
        // is broken.
        BlockParticle = this.gameObject.transform.GetChild(0).gameObject;

        // Each shrink step is a tenth of the starting scale, so ten steps bring the scale to zero.
        ScaleDownParamX = this.gameObject.transform.localScale.x / 10;
        ScaleDownParamY = this.gameObject.transform.localScale.y / 10;
        ScaleDownParamZ = this.gameObject.transform.localScale.z / 10;

        BreakColor = new Color(0.78f, 0.78f, 0.78f, this.gameObject.GetComponent<SpriteRenderer>().color.a);
        WhiteColor = new Color(1f, 1f, 1f, this.gameObject.GetComponent<SpriteRenderer>().color.a);

        // The source is created in code, so its volume, 2D blend and play-on-awake setting are set
        // here instead of in the editor.
        this.gameObject.AddComponent<AudioSource>();
        BlockSource = this.gameObject.GetComponent<AudioSource>();
        BlockSource.playOnAwake = false;
        BlockSource.volume = 0.485f;
        BlockSource.spatialBlend = 0f;
        BlockClickSound = Resources.Load("Sound/カーソル移動3") as AudioClip;
        BlockGroundSound = Resources.Load("Sound/se_ka01") as AudioClip;
    }

    // Update is called once per frame
    private void Update()
    {
        // This uses the speed stored on the previous frame, so the falling flag lags one frame
        // behind the body.
        if (BlockFallSpeed > BlockFallOverSpeed)//ブロックが落下しているかをチェック
        {
            BlockFallFlag = true;
        }
        else
        {
            BlockFallFlag = false;
        }
        // Breaking is allowed only during active play: not cleared, not dead, not in the start
        // intro and not paused. Within that, MP0Flag from MPScript decides.
        if (wizard.ClearFlag != true && wave.StartFlag == false && wizard.DeadFlag != true && wave.PauseFlag == false)
        {
            BlockFallSpeed = Blockrb.velocity.magnitude;

            BlockBreakFlag = mp.MP0Flag;
        }
        else
        {
            BlockBreakFlag = false;
        }

        // Setting TutorialBlockFlag in the Inspector keeps this block from ever turning breakable
        // on hover.
        if (OnMouseFlag == true && BlockBreakFlag && !GameObject.FindGameObjectWithTag("Tutorial") && !TutorialBlockFlag)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = BreakColor;
            // The sound plays once per hover. The else branch clears the flag when the hover ends
            // or the block stops being breakable.
            if(!BlockClickSoundFlag)//音が二回なり続けないようにする
            {
                BlockSource.PlayOneShot(BlockClickSound);
                BlockClickSoundFlag = true;
            }

            if (Input.GetMouseButtonDown(0) && !BlockScaleDownFlag)//左クリック判定
            {
                // A block already shrinking takes no second click, even while the hover lasts.
                mp.MP = mp.MP - 1;
                BlockParticle.SetActive(true);
                for(int i = 0;i < BlockCols.Length;i++)
                {
                    BlockCols[i].enabled = false;
                }
                // The body is frozen because its colliders are now off, so the shrink happens in
                // place.
                Blockrb.constraints = RigidbodyConstraints2D.FreezeAll;
                BlockScaleDownFlag = true;
            }
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = WhiteColor;

            BlockClickSoundFlag = false;
        }

        if (BlockScaleDownFlag)//ブロックが縮小するとき．判定が消えた時に役立てる
        {
            BlockScaleDownTime += Time.deltaTime;
            // With 0.03 s per step and ten steps, the block is gone after roughly 0.3 s, rounded
            // up to whole frames.
            if (BlockScaleDownTime > ScaleDownTime)
            {
                this.gameObject.transform.localScale -= new Vector3(ScaleDownParamX, ScaleDownParamY, ScaleDownParamZ);

                BlockScaleDownTime = 0;
            }


            if (this.gameObject.transform.localScale == Vector3.zero)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnMouseOver()
    {
        // This fires each frame the cursor is over a collider. ClossBlockScript children forward
        // their own hover events here through SendMessage.
        OnMouseFlag = true;
    }
    private void OnMouseExit()
    {
        OnMouseFlag = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The landing sound plays only outside the start intro and while falling, and never on
        // contact with objects tagged gate or MPPortion.
        if(wave.StartFlag == false && BlockFallFlag && collision.gameObject.tag != "gate" && collision.gameObject.tag != "MPPortion")
        {
            BlockSource.PlayOneShot(BlockGroundSound);
        }
    }
}
