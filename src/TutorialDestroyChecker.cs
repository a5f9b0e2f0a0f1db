/*
 * Watches for the tutorial's destruction. When OnDestroyed fires, a sound plays, the tutorial
 * control object is destroyed, and this object removes itself 0.35 seconds later so the sound can
 * play out. On an already-cleared stage, or when tutorials are skipped, it destroys itself and the
 * control object at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialDestroyChecker : MonoBehaviour
{
    TutorialScript target;
    AudioClip DestroySound;
    AudioSource CheckerSource;
    float DeleteOverTime = 0.35f;
    bool DeleteFlag;
    float DeleteTime;
    GameWaveScript wave;

    GameObject TutorialControl;
    void Start()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        CheckerSource = gameObject.GetComponent<AudioSource>();
        DestroySound = Resources.Load("Sound/キャンセル4") as AudioClip;
        TutorialControl = GameObject.FindGameObjectWithTag("TutorialControl");
    }

    void Update()
    {
        // Same condition TutorialScript uses to destroy itself, so the two go away together.
        if (wave.StageNumber < OpeningWave.StageClearNumber || OpeningWave.TutorialSkipFlag == 1)
        {
            Destroy(TutorialControl);
            Destroy(gameObject);

        }
        
        if (DeleteFlag)
        {
            // Counts real seconds, so removal comes after 0.35 s whatever the frame rate.
            DeleteTime += Time.deltaTime;
            if(DeleteTime > DeleteOverTime)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnDisable() //登録解除
    {
        // RemoveAllListeners clears every listener on the event, not only the one added in
        // OnEnable.
        target.OnDestroyed.RemoveAllListeners();
    }

    /// <summary>
    /// OnEnable runs before Start, so a Tutorial-tagged object must already exist. The lambda uses
    /// CheckerSource and TutorialControl, which are only filled in Start.
    /// </summary>
    void OnEnable() //登録
    {
        target = GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialScript>();
        target.OnDestroyed.AddListener(() =>//登録するのはラムダ式のメソッド
        {
            CheckerSource.PlayOneShot(DestroySound);
            Destroy(TutorialControl);
            DeleteFlag = true;
            return;
        });
    }
}
