/*
 * Mirrors its parent block's state on a child piece. It copies the parent's falling flag and turns
 * grey with the parent while the parent is hovered and breakable. Once the parent starts
 * shrinking, it disables its own colliders and freezes its body. Hover events on its colliders are
 * forwarded to the parent, so hovering the piece counts as hovering the block. It plays its own
 * landing sound while the parent is falling.
 */
using UnityEngine;

/*
 # ブロックの枠枠用のブロック．子スクリプト #
 */
public class ClossBlockScript : MonoBehaviour
{
    private GameObject ClossBlockroot;//親ブロック取得用
    private BlockScript rootblock;//親ブロックのスクリプト取得用
    private Color BreakColor;//壊せるときの色
    private Color WhiteColor;//壊せない時の色

    //壊せるときの吹っ飛び用処理
    private AudioSource BlockChildSource;//ブロックのAudioSource
    private AudioClip BlockGroundSound;//ブロック接地音
    public bool BlockFallFlag;//ブロックが吹っ飛んでいるか判断用

    private Rigidbody2D ClossBlockrb;//初期化用
    [SerializeField]
    private Collider2D[] ClossBlockCols;//壊せるブロック用の判定複数あるため，collider2D[]がいる

    private GameWaveScript wave;//GameWaveScript取得用

    // Start is called before the first frame update
    private void Start()
    {
        //程よく初期化しておく
        this.gameObject.AddComponent<AudioSource>();
        BlockChildSource = this.gameObject.GetComponent<AudioSource>();
        BlockChildSource.volume = 0.7f;
        BlockGroundSound = Resources.Load("Sound/se_ka01") as AudioClip;

        // The parent must carry a BlockScript, because Update reads that script's flags every
        // frame.
        ClossBlockroot = this.gameObject.transform.parent.gameObject;//親ブロック取った
        rootblock = ClossBlockroot.GetComponent<BlockScript>();//ブロックスクリプト取った

        BreakColor = new Color(0.78f, 0.78f, 0.78f, this.gameObject.GetComponent<SpriteRenderer>().color.a);
        WhiteColor = new Color(1f, 1f, 1f, this.gameObject.GetComponent<SpriteRenderer>().color.a);

        ClossBlockrb = this.gameObject.GetComponent<Rigidbody2D>();
        // This replaces any colliders assigned in the Inspector with every Collider2D on this
        // object.
        ClossBlockCols = this.gameObject.GetComponents<Collider2D>();

        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (rootblock.BlockFallFlag)//落下しているかをチェック
        {
            BlockFallFlag = true;
        }
        else
        {
            BlockFallFlag = false;
        }

        if(rootblock.OnMouseFlag == true && rootblock.BlockBreakFlag == true && !GameObject.FindGameObjectWithTag("Tutorial"))//壊せるブロック上で壊せる時用の処理
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = BreakColor;
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = WhiteColor;
        }

        // This runs every frame while the parent shrinks. The child scales down with its parent's
        // transform, so it disappears along with the block.
        if(rootblock.BlockScaleDownFlag == true)
        {
            for (int i = 0; i < ClossBlockCols.Length; i++)
            {
                ClossBlockCols[i].enabled = false;
            }
            ClossBlockrb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    private void OnMouseOver()
    {
        // SendMessage reaches the parent's private OnMouseOver, which sets the OnMouseFlag the
        // parent uses to allow a click.
        this.gameObject.transform.parent.gameObject.SendMessage("OnMouseOver");
    }
    private void OnMouseExit()
    {
        this.gameObject.transform.parent.gameObject.SendMessage("OnMouseExit");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Unlike the parent's check, MPPortion is not excluded here, so a falling piece touching
        // one still plays the sound.
        if (wave.StartFlag == false && BlockFallFlag && collision.gameObject.tag != "gate")
        {
            BlockChildSource.PlayOneShot(BlockGroundSound);
        }
    }
}
