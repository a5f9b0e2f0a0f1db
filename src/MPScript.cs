using UnityEngine;
using UnityEngine.UI;

public class MPScript : MonoBehaviour
{
    public int MP;  //魔力量
    public bool MP0Flag = false;  //魔力が残っているかを示す
    Text MPtext;

    // Start is called before the first frame update
    void Start()
    {
        MPtext = this.gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so the label follows changes made to MP elsewhere; MP0Flag is true
        // only while MP is above zero.
        MPtext.text = "残り魔力:" + MP;

        if (MP > 0)
            MP0Flag = true;
        else
            MP0Flag = false;
    }
}
