// The example host plays the Unity engine's part: these builders create in code the objects that a
// scene file would hold, with the components and serialized fields the scripts read. Blank sprites
// and clips named after their fields stand in for the art and the sounds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        // Pointer-enter and pointer-exit handlers of the UI buttons, as an event trigger holds them.
        public static readonly Dictionary<GameObject, (Action enter, Action exit)> PointerHandlers = new Dictionary<GameObject, (Action, Action)>();

        // The tutorial stages and how many pages each tutorial has.
        public static readonly Dictionary<int, int> TutorialPages = new Dictionary<int, int> { [0] = 7, [1] = 5, [3] = 3, [6] = 4, [11] = 2, [16] = 2, [21] = 2 };
        static readonly Dictionary<int, string[]> TutorialArrows = new Dictionary<int, string[]>
        {
            [0] = new[] { "PlayerArrow", "GateArrow", "BlockArrow", "MPArrow", "ResetArrow" },
            [1] = new[] { "BlockArrow", "BlockArrow2" },
            [3] = new[] { "BlockArrow" }, [11] = new[] { "BlockArrow" }, [16] = new[] { "BlockArrow" },
            [6] = new[] { "BlockArrow", "GateArrow" },
            [21] = new[] { "MPArrow" },
        };

        public static void Register()
        {
            EngineHost.RegisterScene(name => name == "Title", _ => Title());
            EngineHost.RegisterScene(name => name.StartsWith("Stage") && int.TryParse(name.Substring(5), out _), name => Stage(int.Parse(name.Substring(5))));
        }

        static GameObject Make(string name, string tag, GameObject parent, float x, float y, params Type[] types)
        {
            var go = new GameObject(name, types) { tag = tag };
            go.transform.parent = parent?.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static Sprite Art(string name) => new Sprite { name = name };
        static AudioClip Clip(string name) => new AudioClip { name = name };

        static void Fields(Component c, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields) EngineHost.Set(c, field, value);
        }

        static void Wire(GameObject button, UnityAction click, Action enter = null, Action exit = null)
        {
            button.GetComponent<Button>().onClick.AddListener(click);
            PointerHandlers[button] = (enter, exit);
        }

        static Text Label(GameObject go, string text, float alpha = 1f)
        {
            var t = go.GetComponent<Text>();
            t.text = text;
            t.color = new Color(1, 1, 1, alpha);
            return t;
        }

        // The camera, the click effect and the scrolling background, in both kinds of scene.
        static void Common()
        {
            var camera = Make("MainCamera", "MainCamera", null, 0, 0, typeof(Camera), typeof(Perspective2DSortMode));
            camera.transform.localPosition = new Vector3(0, 0, -10);
            var effect = Make("CursorEffect", "Untagged", null, 0, 0, typeof(CursorEffect), typeof(SpriteRenderer));
            EngineHost.MakePrefab(effect);
            Make("CursorSetting", "Untagged", null, 0, 0, typeof(CursorSettingScript)).GetComponent<CursorSettingScript>().CursorEffect = effect;
            var bg = Make("Background", "Untagged", null, 0, 0, typeof(Done_BGScroller), typeof(SpriteRenderer)).GetComponent<Done_BGScroller>();
            bg.scrollSpeed = 0.5f;
            bg.tileWidth = 20f;
        }

        static void Title()
        {
            Common();
            var blockSprites = new[] { Art("GreenBlock"), Art("OrangeBlock"), Art("BlueBlock") };
            var pushUI = Inactive(Make("ButtonPushUI", "Untagged", null, 0, -300, typeof(RectTransform), typeof(Text)));
            Label(pushUI, "Press any button", 0f);
            var skipUI = Inactive(Make("SkipUI", "Untagged", null, 500, -300, typeof(RectTransform), typeof(Text)));
            Label(skipUI, "Click to skip");
            var wave = Make("Wave", "Wave", null, 0, 0, typeof(OpeningWave), typeof(AudioSource));
            Fields(wave.GetComponent<OpeningWave>(), ("ButtonPushUI", pushUI), ("SkipUI", skipUI), ("StageBlockSprite", blockSprites),
                ("PlayerRunSound", Clip("PlayerRunSound")), ("BlockSound", Clip("BlockSound")), ("DeleteSound", Clip("DeleteSound")),
                ("PlayerRolSound", Clip("PlayerRolSound")), ("SkipSound", Clip("SkipSound")), ("StartSound", Clip("StartSound")));

            Make("Player", "Player", null, -9, -3, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
            var deleteBlock = Make("DeleteBlock", "DeleteBlock", null, 0, 2, typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer));
            Inactive(Make("DeleteBlockParticle", "Untagged", deleteBlock, 0, 0, typeof(BlockParticleScript), typeof(SpriteRenderer)));
            Make("TitleBlock", "TitleBlock", null, 0, 3, typeof(SpriteRenderer), typeof(AudioSource));
            Make("Block", "Block", null, 0, -4, typeof(SpriteRenderer));
            Make("BlackBack", "BlackBack", null, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
            Make("TitleUI", "TitleUI", null, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "TITLE";
            Label(Make("OfferText", "OfferText", null, 0, -350, typeof(RectTransform), typeof(Text)), "Sounds and art: placeholders");
            var stageUI = Make("StageUI", "StageUI", null, 0, -100, typeof(RectTransform));
            var bgm = Make("BGM", "BGM", null, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
            bgm.clip = Clip("TitleBGM");
            bgm.playOnAwake = false;

            // The stage select screen: eleven buttons on page 0, ten on each later page.
            var screen = Make("Stage", "Stage", null, 0, 0);
            for (int i = 0; i <= 50; i++)
            {
                int page = i <= 10 ? 0 : (i - 1) / 10;
                var b = Make("StageButton" + i, "Untagged", screen, -205 * page + (i - page * 10) * 15, 0, typeof(RectTransform), typeof(StageSelectButton), typeof(Button), typeof(AudioSource));
                Make(i.ToString(), "Untagged", b, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = i.ToString();
                Inactive(Make("Cleared" + i, "Untagged", b, 0, 5, typeof(RectTransform), typeof(Image)));
                var s = b.GetComponent<StageSelectButton>();
                Fields(s, ("TouchSound", Clip("TouchSound")), ("ClickSound", Clip("ClickSound")));
                Wire(b, s.StageStart, s.OnMouseEvent, s.OutMouseEvent);
            }
            Make("StageText", "StageText", stageUI, 0, 80, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "StageSelect";
            foreach (var (name, right) in new[] { ("ArrowL", false), ("ArrowR", true) })
            {
                var a = Make(name, "StageChangeArrow" + (right ? "R" : "L"), stageUI, right ? 180 : -180, 0, typeof(RectTransform), typeof(StageChangeArrowScript), typeof(Button), typeof(AudioSource));
                var s = a.GetComponent<StageChangeArrowScript>();
                Fields(s, ("ArrowLRFlag", right));
                Wire(a, s.StageChange, s.MouseEnter);
            }
            var close = Make("CloseButton", "Untagged", stageUI, 180, 80, typeof(RectTransform), typeof(CloseButton), typeof(Button), typeof(Image), typeof(AudioSource));
            var cb = close.GetComponent<CloseButton>();
            Fields(cb, ("StageBlockSprite", new[] { Art("GreenClose"), Art("OrangeClose"), Art("BlueClose") }));
            Wire(close, cb.ButtonPush, cb.MouseEnter, cb.OutMouseEvent);

            var square = Make("Square", "Untagged", null, 0, 0, typeof(SpriteRenderer), typeof(spriteRender));
            square.transform.localScale = new Vector3(2, 1, 1);
        }

        static void Stage(int number)
        {
            Common();
            GameObject Banner(string name, string textName, string text, float x, float y)
            {
                var ui = Inactive(Make(name, "Untagged", null, 0, 0, typeof(RectTransform)));
                Label(Make(textName, "Untagged", ui, x, y, typeof(RectTransform), typeof(Text)), text);
                return ui;
            }
            var startUI = Banner("StartUI", "StartText", "Stage" + number + " Start", -400, 0);
            var missUI = Banner("MissUI", "MissText", "Miss...", 0, -310);
            var clearUI = Banner("ClearUI", "ClearText", "Stage Clear!", 405, 0);

            var pauseUI = Inactive(Make("PauseUI", "Untagged", null, 0, 0, typeof(RectTransform)));
            var panel = Make("PausePanel", "Untagged", pauseUI, 0, 0, typeof(RectTransform), typeof(Text));
            Label(panel, "Pause");
            var title = Make("TitleButton", "PauseTitleButton", panel, 0, -40, typeof(RectTransform), typeof(TitleBackButton), typeof(Button), typeof(AudioSource)).GetComponent<TitleBackButton>();
            Wire(title.gameObject, title.TitleBack, title.MouseEnter);
            var back = Make("PauseBackButton", "Untagged", panel, 0, 40, typeof(RectTransform), typeof(GameBackButton), typeof(Button), typeof(AudioSource)).GetComponent<GameBackButton>();
            Wire(back.gameObject, back.PauseBack, back.MouseEnter);

            var wave = Make("Wave", "Wave", null, 0, 0, typeof(GameWaveScript)).GetComponent<GameWaveScript>();
            wave.StageNumber = number;
            Fields(wave, ("StartUI", startUI), ("MissUI", missUI), ("ClearUI", clearUI), ("PauseUI", pauseUI),
                ("StartTextPos", startUI.transform.GetChild(0)), ("MissTextPos", missUI.transform.GetChild(0)), ("ClearTextPos", clearUI.transform.GetChild(0)));

            var player = Make("Player", "Player", null, -6, -3, typeof(WizardScript), typeof(WizardAnim), typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(AudioSource), typeof(Animator));
            Fields(player.GetComponent<WizardScript>(), ("JumpSound", Clip("JumpSound")), ("LandingSound", Clip("LandingSound")),
                ("LandingfailureSound", Clip("LandingfailureSound")), ("BlockHitSound", Clip("BlockHitSound")), ("MPPortionGetSound", Clip("MPPortionGetSound")));
            Fields(player.GetComponent<WizardAnim>(), ("WizardRunSound", Clip("WizardRunSound")), ("WizardBlockDeleteSound", Clip("WizardBlockDeleteSound")));
            var mp = Make("MP", "MP", null, -500, 300, typeof(RectTransform), typeof(MPScript), typeof(Text));
            mp.GetComponent<MPScript>().MP = 3;

            var ground = Make("Ground", "Stage", null, 0, -4, typeof(Collider2D), typeof(SpriteRenderer));
            ground.transform.localScale = new Vector3(20, 1, 1);
            Make("Gate", "gate", null, 6, -3, typeof(Collider2D), typeof(SpriteRenderer));
            Make("StartGate", "Untagged", null, -6, -3, typeof(StartGateScript), typeof(SpriteRenderer));

            // A breakable block above the player, and one made of pieces.
            var block1 = Make("Block1", "Block", null, -6, 0, typeof(BlockScript), typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer));
            Inactive(Make("Block1Particle", "Untagged", block1, 0, 0, typeof(BlockParticleScript), typeof(SpriteRenderer)));
            Make("Block1Frame", "Untagged", block1, 0, 0, typeof(BlockFrame), typeof(SpriteRenderer));
            var block2 = Make("Block2", "Block", null, 2, -3, typeof(BlockScript), typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer));
            Inactive(Make("Block2Particle", "Untagged", block2, 0, 0, typeof(BlockParticleScript), typeof(SpriteRenderer)));
            for (int i = 1; i <= 2; i++)
                Make("Block2Piece" + i, "ClossBlock", block2, i - 1.5f, 0, typeof(ClossBlockScript), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D));

            var unbreaking = Make("UnbreakingBlock", "UnbreakingBlock", null, 4, -3, typeof(UnbreakingBlockScript), typeof(Collider2D), typeof(SpriteRenderer));
            Make("UnbreakingPiece", "Untagged", unbreaking, 0, 1, typeof(UnbreakingChildBlockScript), typeof(Collider2D));
            var fall = Make("FallUnbreakingBlock", "FallUnbreakingBlock", null, 0, 2, typeof(FallUnbreakingBlockScript), typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer));
            Make("FallUnbreakingPiece", "FallUnbreakingBlockChild", fall, 0, 1, typeof(FallUnbreakingBlockChildScript), typeof(Collider2D));
            var potion = Make("MPPortion", "MPPortion", null, -2, -3, typeof(MPPortionScript), typeof(AudioSource), typeof(Collider2D), typeof(Rigidbody2D));
            Fields(potion.GetComponent<MPPortionScript>(), ("MPPortionGroundSound", Clip("MPPortionGroundSound")));

            Make("StageText", "StageText", null, 0, 330, typeof(RectTransform), typeof(Text));
            var next = Make("NextButton", "Untagged", null, 500, -300, typeof(RectTransform), typeof(NextStageButton), typeof(Button), typeof(AudioSource)).GetComponent<NextStageButton>();
            Wire(next.gameObject, next.OnNextButtonClick, next.MouseEnter);
            var hudTitle = Make("HudTitleButton", "TitleButton", null, 500, -250, typeof(RectTransform), typeof(TitleBackButton), typeof(Button), typeof(AudioSource)).GetComponent<TitleBackButton>();
            Wire(hudTitle.gameObject, hudTitle.TitleBack, hudTitle.MouseEnter);
            var reset = Make("ResetButton", "Untagged", null, 500, 300, typeof(RectTransform), typeof(ResetButton), typeof(Button), typeof(AudioSource)).GetComponent<ResetButton>();
            Wire(reset.gameObject, reset.StageReset, reset.MouseEnter);

            var music = Make("StageBGM", "Untagged", null, 0, 0, typeof(StageBGM), typeof(AudioSource)).GetComponent<AudioSource>();
            music.clip = Clip("StageMusic");

            if (TutorialPages.TryGetValue(number, out int pages)) Tutorial(number, pages);
            EngineHost.BeginContact(player, ground, true);
        }

        static void Tutorial(int number, int pages)
        {
            var tutorial = Make("Tutorial", "Tutorial", null, 0, 0, typeof(TutorialScript), typeof(AudioSource));
            var texts = new string[pages];
            for (int i = 0; i < pages; i++) texts[i] = "Tutorial page " + (i + 1) + "/" + pages;
            Fields(tutorial.GetComponent<TutorialScript>(), ("TutorialALLText", texts));
            var ui = Inactive(Make("TutorialUI", "Untagged", tutorial, 0, 0, typeof(RectTransform)));
            var panel = Make("TutorialPanel", "Untagged", ui, 0, 0, typeof(RectTransform));
            Make("ClickIcon", "Untagged", panel, 200, -50, typeof(RectTransform), typeof(Image));
            Make("TutorialText", "Untagged", panel, 0, 0, typeof(RectTransform), typeof(Text));
            var skip = Make("SkipButton", "Untagged", ui, 300, -100, typeof(RectTransform), typeof(TutorialSkip), typeof(Button), typeof(AudioSource)).GetComponent<TutorialSkip>();
            Wire(skip.gameObject, skip.SkipTutorial, skip.OnMouseEvent, skip.OutMouseEvent);

            var control = Make("TutorialControl", "TutorialControl", null, 0, 0, typeof(TutorialcontrolScript));
            foreach (var arrow in TutorialArrows[number]) Inactive(Make(arrow, "Untagged", control, 0, 0, typeof(SpriteRenderer)));
            Make("TutorialDestroyChecker", "Untagged", null, 0, 0, typeof(TutorialDestroyChecker), typeof(AudioSource));
        }
    }
}
