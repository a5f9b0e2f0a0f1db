/*
 * Follows a stage scene through its life: the opening banner that holds play back, the wizard
 * moving and jumping, blocks spending MP and potions restoring it, landing or dying, standing on
 * the gate to clear and save, and the pause, reset and title buttons that reload or leave the
 * scene. Tests load scenes through Play's helpers, script input with Do, and assert on live
 * objects, texts, heard sound counts, logged scene loads and the save files. MP and Wizard look up
 * the current scene's objects on every access, so after a reload they refer to the new ones.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the stage scenes do, and what both kinds of scene share.
public class StageTests : Play
{
    int MP => Get<MPScript>("MP").MP;
    WizardScript Wizard => Get<WizardScript>("Player");

    [Fact]
    public void StageStartsWithTheBannerAndPlayAfterItsTime()
    {
        Stage(2, started: false);
        // The banner sound plays once on load; StartText still sits at x 0 after one second and
        // has moved right by two, and StartFlag drops between 2 and 2.3 seconds, when StartUI
        // hides.
        Assert.Equal(1, Heard("Wave plays 決定、ボタン押下4"));
        Assert.True(Obj("StartUI").activeSelf);
        Do("wait 1");
        Assert.Equal(0f, Pos("StartText").x);
        Do("wait 1");
        Assert.True(Pos("StartText").x > 0);
        Assert.True(Get<GameWaveScript>("Wave").StartFlag);
        Do("wait 0.3");
        Assert.False(Get<GameWaveScript>("Wave").StartFlag);
        Assert.False(Obj("StartUI").activeSelf);
    }

    [Fact]
    public void WizardWalksTurnsAndJumps()
    {
        Stage(2);
        Do("hold LeftArrow", "wait 0.5");
        // Half a second of left gives x speed -1.8 and turns the wizard to 180 about y; D brings
        // it back to 0 within two frames, and a tap of Space while leaving the ground gives 5.85
        // upward.
        Assert.Equal(-1.8f, Get<Rigidbody2D>("Player").velocity.x);
        Assert.Equal(180f, Obj("Player").transform.rotation.eulerAngles.y);
        Assert.True(Get<Animator>("Player").bools["isRun"]);
        Assert.True(Heard("WizardRunSound") > 0);
        Do("release LeftArrow", "hold D", "frames 2");
        Assert.Equal(0f, Obj("Player").transform.rotation.eulerAngles.y);
        Do("release D", "frames 1");
        Assert.True(Get<Animator>("Player").bools["idle"]);
        Do("tap Space", "part Player Ground", "frames 1");
        Assert.Equal(5.85f, Get<Rigidbody2D>("Player").velocity.y);
        Assert.Equal(1, Heard("JumpSound"));
        Assert.True(Get<Animator>("Player").bools["isJump"]);
    }

    [Fact]
    public void ClickingAHoveredBlockSpendsMPAndRemovesIt()
    {
        Stage(2);
        // Pointing at one piece of Block2 tints the block and its other piece to 0.78, so hover on
        // a piece reaches its block; clicking the hovered Block1 takes MP from 3 to 2.
        Do("point Block2Piece1", "frames 2");
        Assert.Equal(0.78f, Get<SpriteRenderer>("Block2").color.r);
        Assert.Equal(0.78f, Get<SpriteRenderer>("Block2Piece2").color.r);
        Do("point Block1", "frames 1");
        Assert.Equal(0.78f, Get<SpriteRenderer>("Block1").color.r);
        Assert.Equal(0.78f, Get<SpriteRenderer>("Block1Frame").color.r);
        Assert.Equal(1, Heard("Block1 plays カーソル移動3"));
        Do("click", "frames 1");
        Assert.Equal(2, MP);
        // A piece updated before its block would forward the hover once more: a second click on
        // the shrinking block spends nothing.
        Obj("Block1").SendMessage("OnMouseOver");
        Do("click", "frames 1");
        Assert.Equal(2, MP);
        // After the spending click the particle shows, the block shrinks within five frames and is
        // gone by half a second, with one delete sound.
        Assert.True(Obj("Block1Particle").activeSelf);
        float scale = Obj("Block1").transform.localScale.x;
        Do("frames 5");
        Assert.True(Obj("Block1").transform.localScale.x < scale);
        Do("wait 0.5");
        Assert.Null(Obj("Block1"));
        Assert.Equal(1, Heard("WizardBlockDeleteSound"));
    }

    [Fact]
    public void UnbreakableBlocksOnlySoundAndLand()
    {
        Stage(2);
        Do("point UnbreakingPiece", "click", "frames 1");
        // Clicking the unbreakable block plays its sound but keeps the block and all 3 MP; the
        // falling one plays its landing sound once on touching ground.
        Assert.Equal(1, Heard("UnbreakingBlock plays button51"));
        Assert.NotNull(Obj("UnbreakingBlock"));
        Assert.Equal(3, MP);
        Do("velocity FallUnbreakingBlock 0 -3", "frames 2", "touch FallUnbreakingBlock Ground", "frames 1");
        Assert.Equal(1, Heard("FallUnbreakingBlock plays ブロック接地音"));
    }

    [Fact]
    public void PotionsAddMP()
    {
        Stage(2);
        Do("frames 1");
        // One frame lets the MP text show 3; touching the player adds 1 MP and removes the potion.
        Assert.Equal("残り魔力:3", TextOf("MP"));
        Do("hit MPPortion Ground", "frames 1");
        Assert.Equal(1, Heard("MPPortion plays MPPortionGroundSound"));
        Do("touch Player MPPortion", "frames 2");
        Assert.Equal("残り魔力:4", TextOf("MP"));
        Assert.Null(Obj("MPPortion"));
        Assert.Equal(1, Heard("MPPortionGetSound"));
    }

    [Fact]
    public void LandingSoundsAndAFastFallIsAMissThatReloads()
    {
        Stage(2);
        Do("part Player Ground", "velocity Player 0 -3", "frames 2", "touch Player Ground", "frames 2");
        // A fall at -3 lands safely, while -8 fails and kills; 1.1 seconds later the miss screen
        // and its sound appear, and one more second reloads Stage2 with the tutorial skip flag at
        // 1.
        Assert.Equal(1, Heard("LandingSound"));
        Assert.False(Wizard.DeadFlag);
        Do("part Player Ground", "velocity Player 0 -8", "frames 2", "touch Player Ground", "frames 2");
        Assert.Equal(1, Heard("LandingfailureSound"));
        Assert.True(Wizard.DeadFlag);
        Do("wait 1.1");
        Assert.True(Obj("MissUI").activeSelf);
        Assert.Equal(1, Heard("しょげる"));
        Do("wait 1");
        Assert.Equal(2, EngineHost.Printed.Count(l => l == "[scene] Stage2 loaded"));
        Assert.Equal(1, OpeningWave.TutorialSkipFlag);
        Assert.False(Wizard.DeadFlag);
    }

    [Fact]
    public void HalfASecondOnTheGateClearsAndSaves()
    {
        OpeningWave.StageClearNumber = 2;
        Stage(2);
        // Riding a falling block, then stepping off it onto the stage, leaves the wizard grounded.
        Do("velocity Block2 0 -1", "frames 2", "touch Player Block2", "frames 2", "part Player Block2", "frames 1");
        // 0.4 seconds on the gate is not yet a clear and 0.6 is; the frame after, the coin sound
        // plays, ClearUI shows, and 3 is saved as the furthest stage with 0 in the second file.
        Do("touch Player Gate", "wait 0.4");
        Assert.False(Wizard.ClearFlag);
        Do("wait 0.2");
        Assert.True(Wizard.ClearFlag);
        Do("frames 1");
        Assert.Equal(1, Heard("coingame"));
        Assert.True(Obj("ClearUI").activeSelf);
        Assert.Equal("{\"StageSaveNumber\":3}", File.ReadAllText(Path.Combine(Data, "savefile.json")));
        Assert.Equal("{\"LastStageSaveNumber\":0}", File.ReadAllText(Path.Combine(Data, "LastClearsavefile.json")));
    }

    [Fact]
    public void NextStageOpensOnceTheBannerSettles()
    {
        Stage(2);
        Do("touch Player Gate", "wait 0.6");
        // Next and title buttons appear only a second after the clear, and both hide on the click.
        Assert.False(On("NextButton"));
        Do("wait 1");
        Assert.True(On("NextButton") && On("HudTitleButton"));
        Do("click NextButton", "frames 1");
        Assert.False(On("NextButton") || On("HudTitleButton"));
        Do("wait 1");
        Assert.Equal("Stage3", Scene);
        Assert.Equal("STAGE3", TextOf("StageText"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeOrReturnToTitle()
    {
        Stage(2);
        Do("tap Escape");
        Assert.True(Obj("PauseUI").activeSelf);
        // Escape sets time scale 0; PageDown and the back button both resume with the cancel
        // sound. After TitleButton the scene is still Stage2 at 15 frames and Title by 17, where
        // time runs again and StageSelectFlag is set.
        Assert.Equal(0f, Time.timeScale);
        Do("tap PageDown");
        Assert.False(Obj("PauseUI").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Heard("Wave plays キャンセル4"));
        Do("tap Escape", "click PauseBackButton", "frames 1");
        Assert.False(Obj("PauseUI").activeSelf);
        Assert.Equal(2, Heard("Wave plays キャンセル4"));
        Do("tap Escape", "click TitleButton", "frames 15");
        Assert.Equal("Stage2", Scene);
        Do("frames 2");
        Assert.Equal("Title", Scene);
        Do("frames 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<OpeningWave>("Wave").StageSelectFlag);
    }

    [Fact]
    public void ResetReloadsTheStageWithItsTutorialSkipped()
    {
        Stage(2, started: false);
        // Reset stays locked through the 2.3 second banner; its click logs a second load of Stage2
        // and sets the skip flag to 1.
        Assert.False(On("ResetButton"));
        Do("wait 2.3");
        Assert.True(On("ResetButton"));
        Do("click ResetButton", "frames 1");
        Assert.Equal(2, EngineHost.Printed.Count(l => l == "[scene] Stage2 loaded"));
        Assert.Equal(1, OpeningWave.TutorialSkipFlag);
    }

    [Fact]
    public void TutorialPagesTurnShowArrowsAndSkip()
    {
        Stage(0);
        Assert.True(Obj("TutorialUI").activeSelf);
        // NowTextCount is 0 on page 1 of 7, so the right click from page 2 brings it back to 0 and
        // hides the gate arrow.
        Assert.Equal("Tutorial page 1/7", TextOf("TutorialText"));
        Do("click", "frames 1");
        Assert.Equal("Tutorial page 2/7", TextOf("TutorialText"));
        Assert.True(Obj("PlayerArrow").activeSelf && Obj("GateArrow").activeSelf);
        bool icon = Get<Image>("ClickIcon").enabled;
        Do("rclick", "frames 1");
        Assert.Equal(0, Get<TutorialScript>("Tutorial").NowTextCount);
        Assert.False(Obj("GateArrow").activeSelf);
        Do("wait 0.3");
        Assert.NotEqual(icon, Get<Image>("ClickIcon").enabled);
        Do("point SkipButton", "click", "frames 1");
        Assert.Null(Obj("Tutorial"));
        Assert.Null(Obj("TutorialControl"));
        Assert.Equal(1, Heard("TutorialDestroyChecker plays キャンセル4"));
        Assert.Equal(1, Heard("Tutorial plays 決定ボタンを押す50"));
    }

    [Fact]
    public void StageMusicLivesOnPausesAndGoesForTheTitle()
    {
        Stage(7);
        var music = Obj("StageBGM");
        Do("touch Player Gate", "wait 1.6", "click NextButton", "wait 3.4");
        Assert.Equal("Stage8", Scene);
        // The StageBGM of stage 7 is the same object in Stage8 and the only one, started once;
        // Escape pauses it, Escape again resumes it, and the title button removes it within a
        // frame.
        Assert.Same(music, Obj("StageBGM"));
        Assert.Single(EngineHost.Objects, g => g.name == "StageBGM");
        Assert.Equal(1, Heard("StageBGM starts StageMusic"));
        Do("tap Escape", "frames 1");
        Assert.Equal(1, Heard("StageBGM pauses StageMusic"));
        Do("tap Escape", "frames 1");
        Assert.Equal(1, Heard("StageBGM resumes StageMusic"));
        Do("tap Escape", "click TitleButton", "frames 1");
        Assert.Null(Obj("StageBGM"));
    }

    [Fact]
    public void EachLeftClickLeavesAnEffectForThirtyOneFrames()
    {
        Stage(2);
        Do("point Gate", "click");
        var effect = Obj("CursorEffect(Clone)");
        // The clone sits at the pointed position to three decimals, survives 30 frames and is gone
        // on the 31st.
        Assert.Equal(6.075f, effect.transform.position.x, 3);
        Assert.Equal(-3.05f, effect.transform.position.y, 3);
        Do("frames 30");
        Assert.NotNull(Obj("CursorEffect(Clone)"));
        Do("frames 1");
        Assert.Null(Obj("CursorEffect(Clone)"));
    }

    [Fact]
    public void SceneryScrollsFadesSortsAndLogs()
    {
        Title();
        // The Vector3 in this log line is formatted with two decimals in the invariant culture,
        // hence (2.00, 1.00, 1.00).
        Assert.Contains("[log] 四角のサイズは (2.00, 1.00, 1.00) です", EngineHost.Printed);
        Stage(2, started: false);
        Assert.Equal(TransparencySortMode.Orthographic, Get<Camera>("MainCamera").transparencySortMode);
        Do("wait 1");
        // After one second the background is at x -0.51 and the start gate is over half faded; the
        // gate is gone by 1.7 seconds, and 40 seconds later the background is only at -0.86.
        Assert.Equal(-0.51f, Pos("Background").x, 2);
        Assert.True(Get<SpriteRenderer>("StartGate").color.a < 0.5f);
        Do("wait 0.7");
        Assert.Null(Obj("StartGate"));
        Do("wait 40");
        Assert.Equal(-0.86f, Pos("Background").x, 2);
    }
}
