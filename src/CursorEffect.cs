using UnityEngine;

/*
 # カーソルエフェクト用処理 #
 */
public class CursorEffect : MonoBehaviour
{
    /// <summary>
    /// Counts frames, not seconds, so the effect lasts 31 frames and its on-screen time varies with
    /// frame rate.
    /// </summary>
    private float deleteTime = 0, deleteOverTime = 30;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        deleteTime++;
        if(deleteTime > deleteOverTime)
        {
            Destroy(this.gameObject);
        }
    }
}
