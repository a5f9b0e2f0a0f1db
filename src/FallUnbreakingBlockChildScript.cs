/*
 * Child piece of an unbreakable block. Each frame it copies the parent's falling flag and forwards
 * its hover events to the parent through SendMessage. It plays a landing sound on trigger contact
 * while falling outside the start intro, except on contact with objects tagged gate.
 */
using UnityEngine;

/*
 # 壊れないブロックの枠枠用の子スクリプトにおける処理 #
 */
public class FallUnbreakingBlockChildScript : MonoBehaviour
{
    private GameObject ClossBlockroot;//親ブロック取得用
    private FallUnbreakingBlockScript rootblock;//親ブロックのスクリプト取得用

    public bool BlockFallFlag;//ブロックが吹っ飛んでいるか判断用

    //吹っ飛び用処理
    private AudioSource FallUnbreakingBlockChildSource;//ブロックのAudioSource
    private AudioClip BlockGroundSound;//ブロック接地音

    private GameWaveScript wave;//GameWaveScript取得用

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.AddComponent<AudioSource>();
        FallUnbreakingBlockChildSource = this.gameObject.GetComponent<AudioSource>();
        FallUnbreakingBlockChildSource.volume = 0.7f;
        BlockGroundSound = Resources.Load("Sound/ブロック接地音") as AudioClip;

        ClossBlockroot = this.gameObject.transform.parent.gameObject;//親ブロック取得
        // The parent must carry a FallUnbreakingBlockScript, because Update reads its
        // BlockFallFlag every frame.
        rootblock = ClossBlockroot.GetComponent<FallUnbreakingBlockScript>();//親ブロックのスクリプト取得

        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // Trigger callbacks run in the physics step, so OnTriggerEnter2D sees the flag as it was
        // copied in the most recent Update.
        if(rootblock.BlockFallFlag)//落下しているかをチェック
        {
            BlockFallFlag = true;
        }
        else
        {
            BlockFallFlag = false;
        }
    }
    private void OnMouseOver()
    {
        this.gameObject.transform.parent.gameObject.SendMessage("OnMouseOver");
    }
    private void OnMouseExit()
    {
        this.gameObject.transform.parent.gameObject.SendMessage("OnMouseExit");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (wave.StartFlag == false && BlockFallFlag && collision.gameObject.tag != "gate")
        {
            FallUnbreakingBlockChildSource.PlayOneShot(BlockGroundSound);
        }
    }
}
