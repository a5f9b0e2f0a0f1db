/*
 * Shows and hides pointer arrows, and moves the tutorial panel, to match the current tutorial
 * text. It has a separate routine for stages 0, 1, 3, 6, 11, 16 and 21. Start binds the arrows to
 * child objects in a stage-specific order and saves the panel's original offsets so it can be
 * lowered and restored. Each Update reads TutorialScript.NowTextCount and sets visibility for that
 * text.
 */
using UnityEngine;

public class TutorialcontrolScript : MonoBehaviour
{
    TutorialScript tutorial;
    GameObject PlayerArrow,GateArrow,BlockArrow,BlockArrow2,MPArrow,ResetArrow;

    RectTransform TutorialPanel;
    Vector2 LocaloffesetMin;
    Vector2 LocaloffsetMax;
    Vector2 TutorialoffsetMin;
    Vector2 TutorialoffsetMax;

    GameWaveScript wave;
    // Use this for initialization
    void Start()
    {
        wave = GameObject.FindGameObjectWithTag("Wave").GetComponent<GameWaveScript>();
        tutorial = GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialScript>();
        // The Tutorial-tagged object and its TutorialUI/TutorialPanel path must exist when Start
        // runs.
        TutorialPanel = GameObject.FindGameObjectWithTag("Tutorial").transform.Find("TutorialUI/TutorialPanel").GetComponent<RectTransform>();
        // Child order depends on the stage. In stage 0 the five children are the player, gate,
        // block, MP and reset arrows, in that order. Other stages use only the first one or two
        // children. Fields not bound for a stage stay null, and that stage's routine doesn't touch
        // them.
        if (wave.StageNumber == 0)
        {
            PlayerArrow = gameObject.transform.GetChild(0).gameObject;
            GateArrow = gameObject.transform.GetChild(1).gameObject;
            BlockArrow = transform.GetChild(2).gameObject;
            MPArrow = transform.GetChild(3).gameObject;
            ResetArrow = transform.GetChild(4).gameObject;
        }
        if (wave.StageNumber == 1)
        {
            BlockArrow = transform.GetChild(0).gameObject;
            BlockArrow2 = transform.GetChild(1).gameObject;
        }
        if (wave.StageNumber == 3 || wave.StageNumber == 11 || wave.StageNumber == 16)
        {
            BlockArrow = transform.GetChild(0).gameObject;
        }
        if (wave.StageNumber == 6)
        {
            BlockArrow = transform.GetChild(0).gameObject;
            GateArrow = transform.GetChild(1).gameObject;
        }
        if (wave.StageNumber == 21)
        {
            MPArrow = transform.GetChild(0).gameObject;
        }

        LocaloffesetMin = TutorialPanel.offsetMin;
        LocaloffsetMax = TutorialPanel.offsetMax;
        // Both offsets are replaced by (0, -60), so the panel fills its anchor rectangle moved
        // down 60 units, whatever its original offsets were.
        TutorialoffsetMin = new Vector2(0, -60);
        TutorialoffsetMax = new Vector2(0, -60);
    }

    // Update is called once per frame
    void Update()
    {
        // Each branch matches one stage number. Other stages get no arrows.
        if (wave.StageNumber == 0)
        {
            Stage0Tutorial();
        }
        if (wave.StageNumber == 1)
        {
            Stage1Tutorial();
        }
        if (wave.StageNumber == 3)
        {
            Stage3Tutorial();
        }
        if (wave.StageNumber == 6)
        {
            Stage6Tutorial();
        }
        if (wave.StageNumber == 11)
        {
            Stage11Tutorial();
        }
        if (wave.StageNumber == 16)
        {
            Stage16Tutorial();
        }
        if (wave.StageNumber == 21)
        {
            Stage21Tutorial();
        }
    }

    /// <summary>
    /// Stage 0 by text index: 1 shows the player and gate arrows, 2 the player arrow only, 3 the
    /// block and MP arrows with the panel lowered, 4 the reset arrow, 5 the block arrow with the
    /// panel lowered, and 6 restores the panel.
    /// </summary>
    void Stage0Tutorial()
    {
        if (tutorial.NowTextCount == 1)
        {
            PlayerArrow.SetActive(true);
            GateArrow.SetActive(true);
        }
        else
        {
            GateArrow.SetActive(false);
        }
        // The else-if leaves the player arrow on at text 1, where the block above has just turned
        // it on.
        if (tutorial.NowTextCount == 2)
        {
            PlayerArrow.SetActive(true);
        }
        else if (tutorial.NowTextCount != 1)
        {
            PlayerArrow.SetActive(false);
        }

        // At text 4 neither branch runs, so the panel stays lowered from text 3 while the text-4
        // branch hides the block and MP arrows. Stepping back from 3 to 2 restores the panel.
        if (tutorial.NowTextCount == 3)
        {

            TutorialPanel.offsetMin = TutorialoffsetMin;
            TutorialPanel.offsetMax = TutorialoffsetMax;

            BlockArrow.SetActive(true);
            MPArrow.SetActive(true);
        }
        else if (tutorial.NowTextCount <= 2)
        {

            TutorialPanel.offsetMin = LocaloffesetMin;
            TutorialPanel.offsetMax = LocaloffsetMax;

            BlockArrow.SetActive(false);
            MPArrow.SetActive(false);
        }
        if (tutorial.NowTextCount == 4)
        {
            BlockArrow.SetActive(false);
            MPArrow.SetActive(false);
            ResetArrow.SetActive(true);
        }
        else
        {
            ResetArrow.SetActive(false);
        }
        // Texts 5 and 6 only set state when they are shown. At text 7 or later nothing here
        // changes the panel or block arrow, so they keep what text 6 left.
        if (tutorial.NowTextCount == 5)
        {
            TutorialPanel.offsetMin = TutorialoffsetMin;
            TutorialPanel.offsetMax = TutorialoffsetMax;

            BlockArrow.SetActive(true);
        }
        if (tutorial.NowTextCount == 6)
        {
            BlockArrow.SetActive(false);

            TutorialPanel.offsetMin = LocaloffesetMin;
            TutorialPanel.offsetMax = LocaloffsetMax;
        }
    }
    /// <summary>
    /// Stage 1: the first arrow shows at texts 1, 3 and 4, the second only at 3 and 4.
    /// </summary>
    void Stage1Tutorial()
    {
        if (tutorial.NowTextCount == 1 || tutorial.NowTextCount == 3 || tutorial.NowTextCount == 4)
        {
            BlockArrow.SetActive(true);
        }
        else
        {
            BlockArrow.SetActive(false);
        }
        if (tutorial.NowTextCount == 3 || tutorial.NowTextCount == 4)
        {
            BlockArrow2.SetActive(true);
        }
        else
        {
            BlockArrow2.SetActive(false);
        }
    }
    void Stage3Tutorial()
    {
        if (tutorial.NowTextCount == 1 || tutorial.NowTextCount == 2)
        {
            BlockArrow.SetActive(true);
        }
        else
        {
            BlockArrow.SetActive(false);
        }
    }
    /// <summary>
    /// Stage 6: the panel is lowered only at text 3, along with the gate arrow. Every other text
    /// restores the saved offsets each frame.
    /// </summary>
    void Stage6Tutorial()
    {
        if (tutorial.NowTextCount == 1)
        {
            BlockArrow.SetActive(true);
        }
        else
        {
            BlockArrow.SetActive(false);
        }
        if (tutorial.NowTextCount == 3)
        {
            GateArrow.SetActive(true);

            TutorialPanel.offsetMin = TutorialoffsetMin;
            TutorialPanel.offsetMax = TutorialoffsetMax;
        }
        else
        {
            GateArrow.SetActive(false);

            TutorialPanel.offsetMin = LocaloffesetMin;
            TutorialPanel.offsetMax = LocaloffsetMax;
        }
    }
    /// <summary>
    /// Stages 11 and 16 below, like 21, show their single arrow only while text 1 is displayed.
    /// </summary>
    void Stage11Tutorial()
    {
        if (tutorial.NowTextCount == 1)
        {
            BlockArrow.SetActive(true);
        }
        else
        {
            BlockArrow.SetActive(false);
        }
    }
    void Stage16Tutorial()
    {
        if (tutorial.NowTextCount == 1)
        {
            BlockArrow.SetActive(true);
        }
        else
        {
            BlockArrow.SetActive(false);
        }
    }
    void Stage21Tutorial()
    {
        if (tutorial.NowTextCount == 1)
        {
            MPArrow.SetActive(true);
        }
        else
        {
            MPArrow.SetActive(false);
        }
    }
}
