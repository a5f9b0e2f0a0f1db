/*
 * Tints this child sprite light grey while its parent block is hovered and breakable, and white
 * otherwise. Start reads the parent's BlockScript and builds both colours once, keeping the
 * sprite's own alpha. Update then reads that block's OnMouseFlag and BlockBreakFlag every frame,
 * so the parent must carry a BlockScript.
 */
using UnityEngine;

public class BlockFrame : MonoBehaviour
{
    //ブロック取得用
    private BlockScript WhiteBlock;

    private Color BreakColor;//壊せるとき用の色
    private Color WhiteColor;//壊せない時用の色

    // Start is called before the first frame update
    private void Start()
    {
        WhiteBlock = this.gameObject.transform.parent.gameObject.GetComponent<BlockScript>();

        BreakColor = new Color(0.78f, 0.78f, 0.78f, this.gameObject.GetComponent<SpriteRenderer>().color.a);
        WhiteColor = new Color(1f, 1f, 1f, this.gameObject.GetComponent<SpriteRenderer>().color.a);
    }

    // Update is called once per frame
    private void Update()
    {
        // While any object tagged Tutorial exists in the scene, the grey tint is suppressed.
        if(WhiteBlock.OnMouseFlag && WhiteBlock.BlockBreakFlag && !GameObject.FindGameObjectWithTag("Tutorial"))
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = BreakColor;
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = WhiteColor;
        }
    }
}
