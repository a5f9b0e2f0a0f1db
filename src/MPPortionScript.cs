/*
 * Plays MPPortionGroundSound once through this object's AudioSource whenever it collides with
 * anything not tagged gate, MPPortion or Player, and only while the GameWaveScript on the object
 * tagged Wave has StartFlag false.
 */
using UnityEngine;

public class MPPortionScript : MonoBehaviour
{
    GameWaveScript wave;
    AudioSource MPPortionSouece;

    [SerializeField] AudioClip MPPortionGroundSound;

    void Start()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        MPPortionSouece = this.gameObject.GetComponent<AudioSource>();
    }


    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //プレイスタート後に発動
        if (wave.StartFlag == false)
        {
            //地面と当たった時のみ
            if (collision.gameObject.tag != "gate" && collision.gameObject.tag != "MPPortion" && collision.gameObject.tag != "Player")
            {
                MPPortionSouece.PlayOneShot(MPPortionGroundSound);
            }
        }
    }
}
