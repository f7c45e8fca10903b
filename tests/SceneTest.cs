using UnityEngine;
using Xunit;

// The engine's scene is static: tests run one at a time, each on an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
  protected SceneTest()
  {
    EngineLoop.Clear();
    PlayerPrefs.DeleteAll();
  }

  protected static GameManger Manager => GameManger.instance;

  // Level 2 (no tutorial) with its wave of enemies replaced by a new, empty one in play.
  protected static EnemyGroup NewWave()
  {
    Object.Destroy(Program.BuildLevel(2).gameObject);
    return new GameObject("Wave").AddComponent<EnemyGroup>();
  }

  protected static Enemy AddEnemy(Component parent, string name, float z = 10) =>
    Program.AddEnemy(parent.gameObject, name, 0, 0, z);

  protected static Animator AddAnimator(Component owner) =>
    Program.Child(owner.gameObject, "Model", 0, 0, 0).AddComponent<Animator>();
}
