/*
 * Exercises enemy combat in a level 2 scene whose wave is swapped for an empty one. Each test
 * builds enemies with SceneTest's helpers, advances time with EngineLoop.Run or Step, then checks
 * hit points, the time added to GameManger, the stars counted by EffectPanel and which objects
 * still exist. A destroyed object compares equal to null. Stars arrive some time after the kill,
 * so most star checks follow a further Run.
 */
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
  [Fact]
  public void EnemyAppearsAfterItsDelayWithItsChildEntryAndTweens()
  {
    EnemyGroup wave = NewWave();
    Enemy parent = AddEnemy(wave, "Parent");
    parent.appearDelay = 0.5f;
    MoveBase move = parent.gameObject.AddComponent<MoveBase>();
    move.entryOffset = new Vector3(0, 5, 0);
    move.veryFastTime = 4;
    UITweener tween = parent.gameObject.AddComponent<UITweener>();
    tween.enabled = false;
    Enemy child = AddEnemy(parent, "Child", 0);
    child.gameObject.AddComponent<SubEnemyMove>();
    // The parent is hidden at 0.45 s and shown by 0.55 s, after its 0.5 s delay. It appears with
    // its child and with its disabled tweener enabled, enters near 5 above its rest height and is
    // at 0 by 3.85 s.
    EngineLoop.Run(0.45f);
    Assert.False(parent.gameObject.activeSelf);
    EngineLoop.Run(0.1f);
    Assert.True(child.gameObject.activeInHierarchy && tween.enabled);
    Assert.Equal(new[] { child }, parent.childEnemies);
    Assert.InRange(parent.transform.localPosition.y, 4, 5);
    EngineLoop.Run(3.3f);
    Assert.Equal(0, parent.transform.localPosition.y);

    // The child takes its parent's thresholds: a kill 3.4 s after appearing is Sonic, not Quick.
    child.hp = 1;
    // This kill comes 3.35 s after the parent appeared, within the parent's veryFastTime of 4.
    Program.Shoot(child, 1);
    EngineLoop.Run(1);
    Assert.Equal(3, EffectPanel.instance.starCount);
  }

  /// <summary>
  /// Each row is the time before the kill, the stars and the seconds gained: a kill at 1 s gives 3
  /// and 3, at 4 s 2 and 2, at 6 s 1 and 1. The time is added by the time Shoot returns, and a
  /// feedback label appears only for two or more stars.
  /// </summary>
  [Theory]
  [InlineData(1, 3, 3)]
  [InlineData(4, 2, 2)]
  [InlineData(6, 1, 1)]
  public void KillIsRatedByItsSpeedAndCreditedOnce(float after, int stars, float gained)
  {
    Enemy enemy = AddEnemy(NewWave(), "Enemy");
    enemy.hp = 1;
    EngineLoop.Run(after);
    float before = Manager.remainTime;
    Shot shot = Program.Shoot(enemy, 1);
    Assert.Equal(before + gained, Manager.remainTime, 3);
    Assert.Equal(stars > 1 ? 1 : 0, shot.feedbackLabels.Count);
    EngineLoop.Run(1);
    Assert.Equal(stars, EffectPanel.instance.starCount);
    Assert.True(enemy == null);
  }

  [Fact]
  public void HitWithinTheCooldownDoesNoDamage()
  {
    Enemy enemy = AddEnemy(NewWave(), "Enemy");
    Animator animator = AddAnimator(enemy);
    EngineLoop.Run(0.5f);
    // The second shot lands inside the cooldown, so one point is lost and Hit and Damage fire
    // once, while a shot 0.2 s later does damage again.
    Program.Shoot(enemy, 1);
    Program.Shoot(enemy, 1);
    Assert.Equal(7, enemy.hp);
    Assert.Equal(new[] { "Hit", "Damage" }, animator.triggers);
    EngineLoop.Run(0.2f);
    Program.Shoot(enemy, 1);
    Assert.Equal(6, enemy.hp);
  }

  [Fact]
  public void WrongTargetShootsBackAndIsNotCounted()
  {
    EnemyGroup wave = NewWave();
    Enemy real = AddEnemy(wave, "Real");
    real.hp = 1;
    Enemy wrong = AddEnemy(wave, "Wrong");
    wrong.isWrongTarget = true;
    wrong.gameObject.AddComponent<ShootBehaviour>().shotPref = Program.ShotPrefab();
    EngineLoop.Run(0.5f);
    // The wrong target keeps its hp and hides its shape, and on the next frame it fires back at
    // speed 30 toward -z.
    Program.Shoot(wrong, 1);
    Assert.Equal(8, wrong.hp);
    Assert.False(wrong.shape.activeSelf);
    EngineLoop.Step(1.0f / 60);
    Shot revenge = Object.FindObjectOfType<Shot>();
    Assert.Equal(30, revenge.rigidbody.velocity.magnitude, 3);
    Assert.True(revenge.rigidbody.velocity.z < -29);
    EngineLoop.Run(1);
    Assert.True(wrong == null);
    // The wrong target is gone by now, yet the wave lasts until its real enemy dies.
    Program.Shoot(real, 1);
    EngineLoop.Step(1.0f / 60);
    Assert.True(wave == null);
  }

  static Enemy AddTreasureBox(Component parent)
  {
    Enemy box = AddEnemy(parent, "Box");
    box.isTreasureBox = true;
    box.hp = 1;
    box.treasureHalo = box.gameObject.AddComponent<ParticleSystem>();
    box.starEmitPoint = Program.Child(box.gameObject, "StarEmitPoint", 0, 3, 0).transform;
    AddAnimator(box);
    return box;
  }

  [Fact]
  public void TreasureBoxStopsThenGivesStarsAndGoes()
  {
    EnemyGroup wave = NewWave();
    Enemy box = AddTreasureBox(wave);
    box.gameObject.AddComponent<MoveBase>().entryOffset = new Vector3(0, 5, 0);
    UITweener tween = wave.gameObject.AddComponent<UITweener>();
    EngineLoop.Run(0.5f);
    // The hit stops the collider, the wave's tweener and the halo at once. The box then holds its
    // height, and its 3 stars arrive between 0.2 s and 0.8 s later.
    Program.Shoot(box, 1);
    Assert.False(box.collider.enabled || tween.enabled || box.treasureHalo.enableEmission);
    Assert.Contains("GoalEffect", box.animator.triggers);
    EngineLoop.Step(1.0f / 60);
    float y = box.transform.localPosition.y;
    EngineLoop.Run(0.2f);
    Assert.Equal(y, box.transform.localPosition.y);
    Assert.Equal(0, EffectPanel.instance.starCount);
    EngineLoop.Run(0.6f);
    Assert.Equal(3, EffectPanel.instance.starCount);
    EngineLoop.Run(1.8f);
    Assert.True(box == null);
  }

  [Fact]
  public void KillWithNoShotGivesSpikeTimeAndFixedStars()
  {
    EnemyGroup wave = NewWave();
    Enemy enemy = AddEnemy(wave, "Enemy");
    enemy.hp = 1;
    Enemy box = AddTreasureBox(wave);
    Enemy shield = AddEnemy(box, "Shield", 0);
    shield.isImmortal = true;
    box.attachedShields = new[] { shield };
    EngineLoop.Run(0.5f);
    float before = Manager.remainTime;
    // A null shot adds Manager.Time_Spike rather than a speed-rated amount.
    enemy.OnDamage(null, 1);
    Assert.Equal(before + Manager.Time_Spike, Manager.remainTime, 3);
    EngineLoop.Run(1);
    Assert.Equal(3, EffectPanel.instance.starCount);
    // Killing the box drops its immortal shield below y -5 and raises the stars from 3 to 23.
    box.OnDamage(null, 1);
    EngineLoop.Run(1.5f);
    Assert.True(shield.transform.position.y < -5);
    EngineLoop.Run(3);
    Assert.Equal(23, EffectPanel.instance.starCount);
    Assert.True(shield == null);
  }

  [Fact]
  public void DeathReleasesChildrenTellsItsReceiverAndClearsTheGroup()
  {
    EnemyGroup wave = NewWave();
    Enemy parent = AddEnemy(wave, "Parent");
    parent.hp = 1;
    parent.gameObject.AddComponent<MoveBase>().exitPoint = new Vector3(8, 0, 10);
    // ForceToGameClear, sent to the rail on the parent's death, shows up as the rail's
    // isGameClear.
    parent.OnDeadReceiver = Manager.currentRail.gameObject;
    parent.OnDeadReceiverHandler = "ForceToGameClear";
    Enemy walker = AddEnemy(parent, "Walker", 0);
    Enemy faller = AddEnemy(parent, "Faller", 0);
    faller.appearWhenParentDie = true;
    faller.skinRenderer = faller.gameObject.AddComponent<SkinnedMeshRenderer>();
    faller.gameObject.AddComponent<Rigidbody>();
    Enemy wrong = AddEnemy(parent, "Wrong", 0);
    wrong.isWrongTarget = true;
    EngineLoop.Run(0.5f);
    Assert.False(faller.collider.enabled || faller.skinRenderer.enabled);
    // The kill moves Walker under the wave, and 0.2 s later Faller has a collider and gravity. The
    // wave still exists at 0.9 s but is gone by 2.2 s.
    Program.Shoot(parent, 1);
    Assert.True(Manager.currentRail.isGameClear);
    Assert.Same(wave.transform, walker.transform.parent);
    EngineLoop.Run(0.2f);
    Assert.True(faller.collider.enabled && faller.rigidbody.useGravity);
    EngineLoop.Run(0.7f);
    Assert.True(walker == null);
    Assert.True(wrong.transform.position.y < 0 && faller.transform.position.y < 0);
    Assert.True(wave != null);
    EngineLoop.Run(1.3f);
    Assert.True(wave == null);
  }

  [Fact]
  public void TimeUpEndsTheGameAndEnemiesAttack()
  {
    EnemyGroup wave = NewWave();
    Enemy early = AddEnemy(wave, "Early");
    Animator animator = AddAnimator(early);
    early.gameObject.AddComponent<ShootbySpan>().shotPref = Program.ShotPrefab();
    Enemy late = AddEnemy(wave, "Late");
    late.appearDelay = 2;
    // Half a second of time runs out within 0.6 s: the game ends, control goes off, the time stays
    // at 0 and Early triggers Attack twice. Late stays hidden past its 2 s delay.
    Manager.remainTime = 0.5f;
    EngineLoop.Run(0.6f);
    Assert.True(Manager.isGameOver);
    Assert.False(Manager.enableControl);
    Assert.Equal(0, Manager.remainTime);
    Assert.Equal(new[] { "Attack", "Attack" }, animator.triggers);
    EngineLoop.Run(2);
    Assert.Null(Object.FindObjectOfType<Shot>());
    Assert.False(late.gameObject.activeSelf);
  }

  [Fact]
  public void ShooterFiresAtThePlayerEverySpanWithAutoDifficulty()
  {
    Enemy enemy = AddEnemy(NewWave(), "Shooter", 30);
    ShootbySpan shooter = enemy.gameObject.AddComponent<ShootbySpanRandom>();
    shooter.shotPref = Program.ShotPrefab();
    shooter.autoDifficultySetting = true;
    AddAnimator(enemy);
    // The first shot comes between 0.6 s and 0.8 s, under the player group, at speed 16 with 1 s
    // of homing under autoDifficultySetting.
    EngineLoop.Run(0.6f);
    Assert.Empty(Manager.currentPlayerGroup.GetComponentsInChildren<Shot>());
    EngineLoop.Run(0.2f);
    Shot shot = Manager.currentPlayerGroup.GetComponentInChildren<Shot>();
    Assert.Equal(16, shot.firstVel.magnitude, 3);
    Assert.Equal(1, shot.homingTimeLimit, 3);
    Assert.True(shot.rigidbody.velocity.z < -15);
    // Each span ends with an Attack, and the next shot 0.7 s after it; each shot lasts 4 s.
    EngineLoop.Run(1.7f);
    Assert.Equal(2, Manager.currentPlayerGroup.GetComponentsInChildren<Shot>().Length);
    EngineLoop.Run(2.5f);
    Assert.Equal(2, Manager.currentPlayerGroup.GetComponentsInChildren<Shot>().Length);
  }
}
