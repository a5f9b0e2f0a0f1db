using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example host, as its start command does, and drives it with the
// commands a player types; a temporary save folder and fresh statics for each test.
public abstract class Play : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory("wizard-test-").FullName;
    protected Host Game;

    protected Play()
    {
        OpeningWave.StageClearNumber = OpeningWave.StageClearLastNumber = OpeningWave.StageBGMFlag = 0;
        OpeningWave.StageStartFlag = OpeningWave.StageSelectBackFlag = OpeningWave.TutorialSkipFlag = 0;
        EngineHost.Output = null;
    }

    public void Dispose() => Directory.Delete(Data, true);

    protected void Save(int cleared, int lastPage)
    {
        File.WriteAllText(Path.Combine(Data, "savefile.json"), "{\"StageSaveNumber\":" + cleared + "}");
        File.WriteAllText(Path.Combine(Data, "LastClearsavefile.json"), "{\"LastStageSaveNumber\":" + lastPage + "}");
    }

    protected void Title()
    {
        Game = new Host(Data);
        EngineHost.Frame();
    }

    // The title scene as a return from a stage opens it: straight on the stage select.
    protected void StageSelect()
    {
        OpeningWave.StageSelectBackFlag = 1;
        Title();
        EngineHost.Frames(2);
    }

    protected void Stage(int number, bool started = true)
    {
        Game = new Host(Data);
        SceneManager.LoadScene("Stage" + number);
        EngineHost.Frame();
        if (started) Do("wait 2.3");
    }

    protected void Do(params string[] commands)
    {
        foreach (var c in commands) Game.Run(c);
    }

    protected GameObject Obj(string name) => Game.Find(name);
    protected T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();
    protected string TextOf(string name) => Get<Text>(name).text;
    protected bool On(string button) => Get<Button>(button).interactable;
    protected Vector3 Pos(string name) => Obj(name).transform.position;
    protected int Heard(string what) => EngineHost.Printed.Count(l => l.StartsWith("[sound]") && l.EndsWith(what));
    protected string Scene => SceneManager.GetActiveScene().name;
}
