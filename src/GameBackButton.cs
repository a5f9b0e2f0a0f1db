/*
 * Resume button in the pause menu. Clicking it hides the whole pause UI, and GameWaveScript then
 * sees the UI closed and restores time. Both this button and the pause title button are disabled
 * while that title button's TitleBackFlag is set.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 # ポーズからゲームに戻るボタン用処理 #
 */
public class GameBackButton : MonoBehaviour
{

    private GameObject PauseUI;

    //音関連
    private AudioSource ButtonSource;
    private AudioClip ButtonSound;

    private Button TitleBackButton;
    private TitleBackButton title;

    // Start is called before the first frame update
    void Start()
    {
        // transform.root is the topmost object of this hierarchy, so PauseBack hides everything
        // this button sits under.
        PauseUI = this.gameObject.transform.root.gameObject;
        ButtonSource = this.gameObject.GetComponent<AudioSource>();
        ButtonSound = Resources.Load("Sound/カーソル移動8") as AudioClip;
        TitleBackButton = GameObject.FindGameObjectWithTag("PauseTitleButton").GetComponent<Button>();
        title = GameObject.FindGameObjectWithTag("PauseTitleButton").GetComponent<TitleBackButton>();
    }

    // Update is called once per frame
    void Update()
    {
        if (title.TitleBackFlag)
        {
            this.gameObject.GetComponent<Button>().interactable = false;
            TitleBackButton.interactable = false;
        }
        else
        {
            this.gameObject.GetComponent<Button>().interactable = true;
            TitleBackButton.interactable = true;
        }
    }

    public void PauseBack()//ポーズUIを閉じる
    {
        PauseUI.SetActive(false);
    }

    public void MouseEnter()//マウスが乗った時に行ういしょり
    {
        // No hover sound plays while the button is disabled, for example during a title-back
        // transition.
        if (this.gameObject.GetComponent<Button>().interactable == true)
        {
            ButtonSource.PlayOneShot(ButtonSound);
        }
    }
}
