/*
 * Builds whole levels and checks how play starts: level 1's time-limit tutorial, shown once and
 * then remembered by a saved flag, its localized text, level 2's delayed wave and rail end, and
 * the time an obstacle costs.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
  [Fact]
  public void Level1ShowsItsTutorialOnceThenRidesTheRail()
  {
    // This is set first because the dialog text is checked in English.
    CultureInfo.CurrentUICulture = new CultureInfo("en-US");
    Program.BuildLevel(1);
    EngineLoop.Run(0.9f);
    TutorialDialog dialog = Dialog.instance.GetSpecialDialog(0);
    Assert.False(dialog.gameObject.activeSelf);
    Assert.False(Manager.enableControl);
    // The dialog shows between 0.9 s and 1.1 s; while it is open, control is off and the player
    // stays at z 0.
    EngineLoop.Run(0.2f);
    Assert.True(dialog.gameObject.activeSelf);
    Assert.Equal("Time Limit", dialog.title);
    Assert.StartsWith("Time is running out!", dialog.body);
    Assert.Equal(0, Manager.currentPlayerGroup.transform.position.z);

    dialog.Close();
    Assert.True(SaveManager.GetGameFlag(SaveManager.GameFlag.TutorialTimeLimit));
    Assert.True(Manager.enableControl && Manager.currentPc.controlable);
    EngineLoop.Run(1);
    Assert.Equal(5, Manager.currentPlayerGroup.transform.position.z, 0.2f);

    // The flag is saved: the next time, the rail starts at once.
    EngineLoop.Clear();
    // Only the scene is cleared, not PlayerPrefs, so the saved flag skips the dialog.
    Program.BuildLevel(1);
    EngineLoop.Run(1);
    Assert.True(Manager.enableControl);
    Assert.Equal(5, Manager.currentPlayerGroup.transform.position.z, 0.2f);
  }

  [Fact]
  public void TutorialTextFollowsTheSystemLanguage()
  {
    CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
    Assert.Equal("制限時間", GameUtil.GetLocalizedText(GameUtil.TextId.TUTORIAL_TIME_LIMIT_TITLE));
    CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
    // French falls back to the English text.
    Assert.Equal("Time Limit", GameUtil.GetLocalizedText(GameUtil.TextId.TUTORIAL_TIME_LIMIT_TITLE));
  }

  [Fact]
  public void Level2HasNoTutorialAndRailShowsWaitingWaveThenClears()
  {
    // The scene is unloaded while its wave still waits, then loaded again.
    Program.BuildLevel(2);
    EngineLoop.Clear();
    // The rebuilt wave is hidden at 1.9 s and shown by 2.1 s. Ten seconds later the rail has
    // cleared the game and stopped the player at z 60.
    EnemyGroup wave = Program.BuildLevel(2);
    EngineLoop.Run(1.9f);
    Assert.True(Manager.enableControl);
    Assert.Null(Dialog.instance.GetComponentInChildren<TutorialDialog>());
    Assert.False(wave.gameObject.activeInHierarchy);
    EngineLoop.Run(0.2f);
    Assert.True(wave.gameObject.activeInHierarchy);
    Assert.False(Manager.currentRail.isGameClear);
    EngineLoop.Run(10);
    Assert.True(Manager.currentRail.isGameClear);
    Assert.False(Manager.enableControl);
    Assert.Equal(60, Manager.currentPlayerGroup.transform.position.z);
  }

  [Fact]
  public void ObstacleTouchedByThePlayerCostsTime()
  {
    Program.BuildLevel(2);
    Obstacle rock = Object.FindObjectOfType<Obstacle>();
    float before = Manager.remainTime;
    rock.SendMessage("OnCollisionEnter", new Collision { collider = Manager.currentPc.collider });
    Assert.Equal(before - Manager.currentPc.damageTime, Manager.remainTime);
    // A shot entering the trigger costs no time.
    rock.SendMessage("OnTriggerEnter", Program.ShotPrefab().AddComponent<Collider>());
    Assert.Equal(before - Manager.currentPc.damageTime, Manager.remainTime);
  }
}
