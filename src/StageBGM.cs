/*
 * Keeps one music object alive across scene loads: the first instance survives, any later one
 * destroys itself, and it is removed when OpeningWave.StageBGMFlag is 1. Its AudioSource pauses
 * whenever Time.timeScale is 0.
 */
using UnityEngine;

public class StageBGM : MonoBehaviour
{
    static StageBGM stageBGM;
    AudioSource StageBGMSource;

    void Awake()
    {
        if (stageBGM == null)
        {
            stageBGM = this;
            DontDestroyOnLoad(stageBGM);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        StageBGMSource = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (OpeningWave.StageBGMFlag == 1)
        {
            Destroy(this.gameObject);
        }

        //ゲームステートによる一時停止
        if(Time.timeScale == 0)
        {
            StageBGMSource.Pause();
        }
        else
        {
            StageBGMSource.UnPause();
        }
    }
}
