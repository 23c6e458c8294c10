using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the README's start command does, fresh for each test, and fails the test
/// when a script logged an error.
/// </summary>
public abstract class GameTest : IDisposable {
  readonly StringWriter m_log = new StringWriter();

  protected GameTest() {
    Console.SetError(m_log);
    Loop.Reset();
    SpaceSceneManager.sm_levels = new SpaceSceneManager[8];
    SpaceSceneManager.sm_systemNames = null;
    SpaceSceneManager.sm_currentLevel = 0;
    NameGenerator.Reset();
    UnityEngine.Random.seed = 7;
    Scene.Build();
  }

  public void Dispose() {
    Assert.DoesNotContain("Error", m_log.ToString());
  }

  protected static string Play(string commands) {
    StringWriter output = new StringWriter();
    Program.Play(new StringReader(commands), output);
    return output.ToString();
  }

  protected static SpaceSceneManager Level { get { return SpaceSceneManager.GetCurrentLevel(false); } }
  protected static Ship Player { get { return Level.player; } }
  protected static PlayerDataManager Data { get { return GameObject.FindGameObjectWithTag("pdm").GetComponent<PlayerDataManager>(); } }
  protected static Catalog Catalog { get { return GameObject.FindGameObjectWithTag("catalog").GetComponent<Catalog>(); } }

  protected static T Find<T>(string name) where T : Component {
    GameObject go = GameObject.all.LastOrDefault(g => g.name == name && g.Live);
    return go == null ? null : go.GetComponent<T>();
  }

  /// <summary>Clicks start, then moves every pirate and crate far off so that only what a test places is near.</summary>
  protected static void StartInEmptySpace() {
    Play("click start\nrun 1\n");
    foreach (Ship p in Level.pirates) p.transform.position = new Vector3(5000, 5000, 0);
    foreach (Crate c in Level.crates) c.transform.position = new Vector3(-5000, 5000, 0);
    Player.transform.position = new Vector3(2000, 2000, 0);
  }

  protected static void Place(Component c, float dx, float dy) {
    c.transform.position = Player.transform.position + new Vector3(dx, dy, 0);
  }

  protected static void Dock() {
    Player.transform.position = Level.stations[0].transform.position;
    Play("run 2\n");
  }
}
