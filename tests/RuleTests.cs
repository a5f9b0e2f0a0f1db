/*
 * Each test builds a scene through the helpers inherited from Play and drives it with Do command
 * strings that point, click, press keys, set velocities, make contacts and wait by frames or
 * seconds. Results are read back from live objects, shown texts, counts of heard sounds, the
 * current scene name and the two JSON save files under Data. OpeningWave's static fields carry
 * progress between scenes, so tests set them before loading a stage or stage select and read them
 * afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The rules that play rests on: locks, MP, pages, input, crushing and the save files.
public class RuleTests : Play
{
    WizardScript Wizard => Get<WizardScript>("Player");

    [Fact]
    public void LockedStageButtonsAndArrowsDoNothing()
    {
        // With 2 as the saved stage, StageButton3 lies beyond it: the 1.2 second wait would give a
        // click time to change the text or scene, yet nothing changes, no sound plays and the
        // right arrow stays hidden.
        Save(2, 0);
        StageSelect();
        Do("point StageButton3", "click", "wait 1.2");
        Assert.Equal("StageSelect", TextOf("StageText"));
        Assert.Equal(0, Heard("StageButton3 plays TouchSound") + Heard("StageButton3 plays ClickSound"));
        Assert.Equal("Title", Scene);
        Assert.False(On("ArrowR"));

        // A save of 15 with 1 as its second number shows only the left arrow, and clicking the
        // hidden right arrow leaves the panel at x 205, the same x the stage select below reads
        // back from a saved 1.
        Save(15, 1);
        StageSelect();
        Assert.True(On("ArrowL"));
        Assert.False(On("ArrowR"));
        Do("click ArrowR", "frames 10");
        Assert.Equal(205f, Pos("Stage").x);
    }

    [Fact]
    public void WithoutMPNothingBreaksOrSounds()
    {
        Stage(2);
        // MP is zeroed straight on the script; Block1 then stays whole and its red stays 1, not
        // the 0.78 of a hovered block in StageTests, and neither it nor the unbreakable block
        // plays the sounds they play there.
        Get<MPScript>("MP").MP = 0;
        Do("point Block1", "click", "wait 0.5");
        Assert.NotNull(Obj("Block1"));
        Assert.False(Obj("Block1Particle").activeSelf);
        Assert.Equal(1f, Get<SpriteRenderer>("Block1").color.r);
        Assert.Equal(0, Heard("カーソル移動3"));
        Do("point UnbreakingBlock", "click", "frames 1");
        Assert.Equal(0, Heard("button51"));
    }

    [Fact]
    public void TutorialPagesStopAtZeroAndGoAtOnceWhenClearedOrSkipped()
    {
        Stage(0);
        Do("rclick", "frames 1");
        Assert.Equal(0, Get<TutorialScript>("Tutorial").NowTextCount);
        Assert.Equal(0, Heard("Tutorial plays キャンセル4"));

        OpeningWave.StageClearNumber = 1;
        Stage(0, started: false);
        Do("frames 1");
        Assert.Null(Obj("Tutorial"));
        Assert.Null(Obj("TutorialControl"));

        OpeningWave.StageClearNumber = 0;
        OpeningWave.TutorialSkipFlag = 1;
        Stage(1, started: false);
        Do("frames 1");
        Assert.Null(Obj("Tutorial"));
    }

    [Fact]
    public void ResetLocksWhilePausedInTutorialClearedOrDead()
    {
        Stage(0);
        Assert.False(On("ResetButton"));
        Do("click SkipButton", "frames 2");
        Assert.True(On("ResetButton"));
        Do("tap Escape");
        Assert.False(On("ResetButton"));
        Do("tap Escape", "frames 1");
        Assert.True(On("ResetButton"));
        Do("touch Player Gate", "wait 0.6");
        Assert.False(On("ResetButton"));

        Stage(2);
        // A fall at -8 onto the ground kills the wizard, where -3 only lands in StageTests; once
        // dead, neither reset nor next may be used.
        Do("part Player Ground", "velocity Player 0 -8", "frames 2", "touch Player Ground", "frames 2");
        Assert.True(Wizard.DeadFlag);
        Assert.False(On("ResetButton"));
        Assert.False(On("NextButton"));
    }

    [Fact]
    public void OneJumpPerPressEvenWithTwoJumpKeys()
    {
        Stage(2);
        Do("tap Space", "tap UpArrow", "frames 5");
        Assert.Equal(5.85f, Get<Rigidbody2D>("Player").velocity.y);
        Assert.Equal(1, Heard("JumpSound"));
        Do("hold Space", "frames 10");
        // Holding Space is a new press after the tap, so one more jump adds 5.85 to the 5.85
        // already there, giving 11.7, and ten held frames still give only the second sound.
        Assert.Equal(11.7f, Get<Rigidbody2D>("Player").velocity.y, 3);
        Assert.Equal(2, Heard("JumpSound"));
    }

    [Fact]
    public void AFallingBlockCrushesOnlyFromAbove()
    {
        Stage(2);
        Do("velocity Block2 0 -3", "frames 2", "hit Player Block2", "frames 2");
        Assert.False(Wizard.DeadFlag);
        Do("velocity Block1 0 -3", "frames 2", "hit Player Block1", "frames 2");
        Assert.True(Wizard.DeadFlag);
        Assert.Equal(1, Heard("BlockHitSound"));
    }

    [Fact]
    public void StageElevenAsksForNewMusic()
    {
        Stage(10);
        Do("touch Player Gate", "wait 1.6", "click NextButton", "frames 2");
        // Going on from stage 10 removes the music at once; Stage11 gets a new StageBGM that
        // starts, making two starts in all, and the next frame shows it stays.
        Assert.Null(Obj("StageBGM"));
        Do("wait 1");
        Assert.Equal("Stage11", Scene);
        Assert.NotNull(Obj("StageBGM"));
        Assert.Equal(2, Heard("StageBGM starts StageMusic"));
        Do("frames 1");
        Assert.NotNull(Obj("StageBGM"));
    }

    [Fact]
    public void ClearsSaveTheFurthestStageAndThePageThatTheTitleReadsBack()
    {
        OpeningWave.StageClearNumber = 12;
        Stage(12);
        Do("touch Player Gate", "wait 0.6");
        Assert.Equal("{\"StageSaveNumber\":13}", File.ReadAllText(Path.Combine(Data, "savefile.json")));
        Assert.Equal("{\"LastStageSaveNumber\":1}", File.ReadAllText(Path.Combine(Data, "LastClearsavefile.json")));

        OpeningWave.StageClearNumber = OpeningWave.StageClearLastNumber = 0;
        StageSelect();
        Assert.Equal(13, OpeningWave.StageClearNumber);
        Assert.True(On("StageButton13"));
        Assert.False(On("StageButton14"));
        Assert.Equal(205f, Pos("Stage").x);
        Assert.Equal("OrangeBlock", Get<SpriteRenderer>("DeleteBlock").sprite.name);

        Stage(3);
        Do("touch Player Gate", "wait 0.6");
        // Clearing the lower stage 3 keeps 13 as the furthest stage, while the second file follows
        // this clear and drops from 1 to 0.
        Assert.Equal("{\"StageSaveNumber\":13}", File.ReadAllText(Path.Combine(Data, "savefile.json")));
        Assert.Equal("{\"LastStageSaveNumber\":0}", File.ReadAllText(Path.Combine(Data, "LastClearsavefile.json")));
    }
}
