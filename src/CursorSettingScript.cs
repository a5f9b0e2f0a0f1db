using UnityEngine;

/*
 # カーソルの設定スクリプト．クリック時にカーソルエフェクトを出す用処理 #
 */
public class CursorSettingScript : MonoBehaviour
{
    //. クリック時に出てくるエフェクト最初に
    public GameObject CursorEffect;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))//左クリック判定
        {
            Vector3 pos = Input.mousePosition;//マウスの位置を格納
            // Screen-space pixel offset applied before conversion, so the effect sits the same
            // distance from the tip at any camera size.
            pos.x += 7.5f;//マウスの位置に補正を入れれる
            pos.y -= 5f;//マウスの位置に補正を入れる
            // z is the distance from the camera used by ScreenToWorldPoint; with a value of 0 the
            // effect would land on the camera plane.
            pos.z = 3f;

            Instantiate(CursorEffect, Camera.main.ScreenToWorldPoint(pos), Quaternion.identity);//プレハブを出す
        }
    }
}
