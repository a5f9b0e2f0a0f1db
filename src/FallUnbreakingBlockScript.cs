/*
 * Handles an unbreakable block that can still fall. It tracks whether its body moves faster than a
 * threshold. While play is active and MP0Flag allows it, a left click while hovered plays a click
 * sound but does not change the block. It plays a landing sound on trigger contact while falling,
 * and its child pieces read its public BlockFallFlag and forward their hover events here.
 */
using UnityEngine;

/*
 # 壊れないブロック上の処理 #
 */
public class FallUnbreakingBlockScript : MonoBehaviour
{
    private bool OnMouseFlag;//マウス上に乗っているかの判断用フラグ

    //吹っ飛び用処理
    private AudioSource FallUnbreakingBlockSource;//ブロックのAudioSource
    private AudioClip ClickSound, BlockGroundSound;//選択音，接地音
    private bool BlockClickFlag;//壊せる場所に行くためのフラグ
    public bool BlockFallFlag;//ブロックが吹っ飛んでいるか判断用フラグ
    private Rigidbody2D Blockrb;//rb取得用
    /// <summary>
    /// This threshold is lower than the breakable block's 0.15, so slower movement already counts
    /// as falling.
    /// </summary>
    private float BlockFallOverSpeed = 0.1f;//速度がなんぼ以上で吹っ飛びと判断するか
    [SerializeField]
    private float BlockFallSpeed;//設定用（変更可能にするため，Inspectorに表示しておく）

    private MPScript mp;//MPScript取得用
    private WizardScript wizard;//WizardScript取得用
    private GameWaveScript wave;//GameWaveScript取得用

    // Start is called before the first frame update
    void Start()
    {
        //各変数の初期化
        this.gameObject.AddComponent<AudioSource>();
        FallUnbreakingBlockSource = this.gameObject.GetComponent<AudioSource>();
        FallUnbreakingBlockSource.spatialBlend = 0f;
        FallUnbreakingBlockSource.volume = 0.7f;
        ClickSound = Resources.Load("Sound/button51") as AudioClip;
        BlockGroundSound = Resources.Load("Sound/ブロック接地音") as AudioClip;
        Blockrb = this.gameObject.GetComponent<Rigidbody2D>();

        mp = GameObject.FindGameObjectWithTag("MP").GetComponent<MPScript>();
        wizard = GameObject.FindGameObjectWithTag("Player").GetComponent<WizardScript>();
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
    }

    void FixedUpdate()
    {

    }

    private void Update()
    {
        // This reads the speed stored on the previous frame, so the flag lags one frame behind the
        // body.
        if (BlockFallSpeed > BlockFallOverSpeed)//ブロックが落下しているかをチェック
        {
            BlockFallFlag = true;
        }
        else
        {
            BlockFallFlag = false;
        }

        // Outside active play the speed is not refreshed, so BlockFallFlag keeps its last state
        // while paused or during the intro.
        if (wizard.ClearFlag != true && wave.StartFlag == false && wizard.DeadFlag != true && wave.PauseFlag == false)
        {
            BlockFallSpeed = Blockrb.velocity.magnitude;

            BlockClickFlag = mp.MP0Flag;
        }
        else
        {
            BlockClickFlag = false;
        }

        // GetMouseButtonDown is true only on the frame of the press, so one click gives one sound.
        if (OnMouseFlag && BlockClickFlag && !GameObject.FindGameObjectWithTag("Tutorial") && Input.GetMouseButtonDown(0))
        {
            FallUnbreakingBlockSource.PlayOneShot(ClickSound);
        }
    }



    private void OnMouseOver()
    {
        OnMouseFlag = true;
    }
    private void OnMouseExit()
    {
        OnMouseFlag = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(wave.StartFlag == false && BlockFallFlag && collision.gameObject.tag != "gate")
        {
            FallUnbreakingBlockSource.PlayOneShot(BlockGroundSound);
        }
    }
}
