using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the title scene does.
public class TitleTests : Play
{
    [Fact]
    public void OpeningBreaksTheTitleBlockAndStartsTheMusic()
    {
        Title();
        Do("wait 6.6");
        Assert.True(Obj("DeleteBlockParticle").activeSelf);
        Assert.Contains("attack", Get<Animator>("Player").triggers);
        Do("wait 0.4");
        Assert.Null(Obj("DeleteBlock"));
        Assert.NotNull(Obj("BlackBack"));
        Do("wait 3");
        Assert.Null(Obj("BlackBack"));
        Assert.Equal(1, Heard("BGM starts TitleBGM"));
        Assert.True(Obj("ButtonPushUI").activeSelf);
        float alpha = Get<Text>("ButtonPushUI").color.a;
        Do("wait 0.2");
        Assert.NotEqual(alpha, Get<Text>("ButtonPushUI").color.a);
        Assert.Equal(1.8f, Get<Rigidbody2D>("Player").velocity.x);
    }

    [Fact]
    public void AKeyShowsTheSkipPromptAndALaterClickSkipsToTheRun()
    {
        Title();
        Do("tap Space", "frames 3");
        Assert.True(Obj("SkipUI").activeSelf);
        Do("click");
        Assert.NotNull(Obj("BlackBack"));
        Do("wait 2");
        Assert.False(Obj("SkipUI").activeSelf);
        Do("tap Space", "frames 11", "click", "frames 2");
        Assert.Equal(1, Heard("SkipSound"));
        Assert.Null(Obj("BlackBack"));
        Assert.Null(Obj("DeleteBlock"));
        Assert.Equal(-1.7f, Pos("Player").x, 1);
        Assert.True(Obj("ButtonPushUI").activeSelf);
    }

    [Fact]
    public void AnyKeyInTheRunSlidesInTheStageSelectAndASkipClickJumpsThere()
    {
        Title();
        Do("wait 10", "tap Space", "frames 10");
        Assert.Equal(1, Heard("StartSound"));
        float y = Pos("StageUI").y;
        Assert.True(y > -100 && y < 0);
        Do("tap Space", "frames 11", "click", "frames 1");
        Assert.Equal(0f, Get<RectTransform>("StageUI").anchoredPosition.y);
        Assert.True(Get<OpeningWave>("Wave").StageSelectFlag);
        Assert.False(Obj("OfferText").activeSelf);
    }

    [Fact]
    public void SavedProgressSetsStagesPageAndSprites()
    {
        Save(12, 1);
        Title();
        Assert.Equal(12, OpeningWave.StageClearNumber);
        Assert.Equal(205f, Pos("Stage").x);
        Assert.Equal("OrangeBlock", Get<SpriteRenderer>("TitleBlock").sprite.name);
        Assert.Equal("OrangeBlock", Get<SpriteRenderer>("Block").sprite.name);

        File.Delete(Path.Combine(Data, "savefile.json"));
        File.Delete(Path.Combine(Data, "LastClearsavefile.json"));
        Title();
        Assert.Equal(0, OpeningWave.StageClearNumber);
        Assert.Equal(0f, Pos("Stage").x);
        Assert.Equal("GreenBlock", Get<SpriteRenderer>("DeleteBlock").sprite.name);
    }

    [Fact]
    public void StageButtonsOpenHoverAndStartTheirStage()
    {
        Save(2, 0);
        StageSelect();
        Assert.True(On("StageButton0") && On("StageButton2"));
        Assert.False(On("StageButton3"));
        Assert.True(Obj("Cleared1").activeSelf);
        Assert.False(Obj("Cleared2").activeSelf);
        Do("point StageButton2");
        Assert.Equal("Stage2", TextOf("StageText"));
        Assert.Equal(1, Heard("StageButton2 plays TouchSound"));
        Do("click", "frames 1");
        Assert.Equal("Stage2 Start!", TextOf("StageText"));
        Assert.False(On("StageButton0"));
        Do("wait 0.9");
        Assert.Equal("Title", Scene);
        Do("wait 0.2");
        Assert.Equal("Stage2", Scene);
    }

    [Fact]
    public void ArrowsTurnThePagesWhereStagesAreOpen()
    {
        Save(25, 0);
        StageSelect();
        Assert.False(On("ArrowL"));
        Do("click ArrowR", "frames 9");
        Assert.NotEqual(205f, Pos("Stage").x);
        Do("frames 1");
        Assert.Equal(205f, Pos("Stage").x);
        Do("click ArrowR", "frames 10");
        Assert.Equal(410f, Pos("Stage").x);
        Assert.False(On("ArrowR"));
        Assert.True(On("ArrowL"));
        Do("click ArrowL", "frames 10");
        Assert.Equal(205f, Pos("Stage").x);
    }

    [Fact]
    public void QuitAsksThenQuitsAndFollowsThePage()
    {
        Save(12, 1);
        StageSelect();
        Assert.Equal("OrangeClose", Get<Image>("CloseButton").sprite.name);
        Do("point CloseButton");
        Assert.Equal("End The Game?", TextOf("StageText"));
        Do("click", "frames 1");
        Assert.Equal("End The Game!", TextOf("StageText"));
        Do("frames 10");
        Assert.False(EngineHost.QuitRequested);
        Do("frames 3");
        Assert.True(EngineHost.QuitRequested);
    }
}
