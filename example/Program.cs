// The start: builds a level as its scene would hold it, from the game's own classes, and plays it
// on the engine stand-in's frame loop. It does the host's part and no more: it taps the dialog's
// OK, and delivers the player's shots and the obstacle's touch as physics contacts.
using System.Linq;
using UnityEngine;

public static class Program
{
  public static void Main(string[] args)
  {
    // The level comes from the first argument, or 1 if none is given, and int.Parse throws on text
    // that is not a number. LevelSetting gives level 1 the time-limit tutorial flag and gives
    // level 2 none.
    EnemyGroup group = BuildLevel(args.Length > 0 ? int.Parse(args[0]) : 1);
    GameManger manager = GameManger.instance;
    TutorialDialog dialog = Dialog.instance.GetSpecialDialog(0);
    Obstacle obstacle = UnityEngine.Object.FindObjectOfType<Obstacle>();
    float nextShot = 0;
    // The loop stops on game clear, on game over, or once engine time reaches 60 seconds. At 60
    // steps a second, that is at most 3600 steps.
    while (!manager.currentRail.isGameClear && !manager.isGameOver && Time.time < 60)
    {
      EngineLoop.Step(1.0f / 60);
      // Close hides the dialog and sends closeHandlerName to closeHandlerObj, so the level goes on
      // as if OK were tapped.
      if (dialog.gameObject.activeSelf)
      {
        MonoBehaviour.print("The player taps OK.");
        dialog.Close();
      }
      // Every half second the player shoots the first enemy in sight.
      Enemy target = group ? group.GetComponentsInChildren<Enemy>().FirstOrDefault(e => e.collider.enabled) : null;
      // nextShot starts at 0, so the first enemy in sight is shot at once. Once the group has been
      // destroyed, target is null and shooting stops.
      if (target && Time.time >= nextShot)
      {
        // A shot at 1.00s puts the next one at 1.50s or later.
        nextShot = Time.time + 0.5f;
        Shoot(target, 2);
        MonoBehaviour.print($"{Time.time:F2}s: a shot hits {target.name} (hp {target.hp}); remaining time {manager.remainTime:F1}s");
      }
      // The rock sits at world z 50. The contact fires on the first step that the player's z
      // reaches it.
      if (obstacle && manager.currentPc.transform.position.z >= obstacle.transform.position.z)
      {
        obstacle.SendMessage("OnTriggerEnter", manager.currentPc.collider);
        MonoBehaviour.print($"{Time.time:F2}s: the player hits {obstacle.name}");
        // Setting the obstacle to null keeps the touch from being sent again on later steps.
        obstacle = null;
      }
    }
    MonoBehaviour.print($"Stars: {EffectPanel.instance.starCount}; remaining time: {manager.remainTime:F1}s; " +
      (manager.isGameOver ? "game over" : manager.currentRail.isGameClear ? "game clear" : "still playing"));
  }

  // Level 1 or 2, as its scene holds it; hands back the wave of enemies.
  public static EnemyGroup BuildLevel(int levelId)
  {
    // All managers share one object, so each instance property finds its component through
    // FindObjectOfType.
    var managers = new GameObject("GameManager");
    GameManger manager = managers.AddComponent<GameManger>();
    managers.AddComponent<GlobalManager>().levelId = levelId;
    managers.AddComponent<ObjectPool>();
    AudioManager audio = managers.AddComponent<AudioManager>();
    audio.seClips = Enumerable.Range(0, 11).Select(i => new AudioClip { name = "se" + i }).ToArray();
    // The four channels are child objects, each with its own AudioSource.
    audio.seSources = Enumerable.Range(0, 4).Select(i => Child(managers, "Channel" + i, 0, 0, 0).AddComponent<AudioSource>()).ToArray();
    EffectPanel panel = managers.AddComponent<EffectPanel>();
    panel.feedbackPreafb = Prefab("FeedbackLabel");
    panel.feedbackPreafb.AddComponent<FeedBackLabel>();
    panel.starEffectPrefab = Prefab("Star");
    panel.wrongEffectPrefab = Prefab("WrongEffect");

    var playerGroup = new GameObject("PlayerGroup");
    // The tag lets Camera.main find this camera, since it returns the first active object tagged
    // MainCamera.
    Child(playerGroup, "Main Camera", 0, 0, 0).AddComponent<Camera>().gameObject.tag = "MainCamera";
    GameObject player = Child(playerGroup, "Player", 0, 0, 0);
    player.tag = "Player";
    player.AddComponent<Collider>();
    // This object's collider is the one handed to the obstacle when the player touches it.
    manager.currentPc = player.AddComponent<PlayerCharacter>();
    manager.currentPlayerGroup = playerGroup;
    manager.currentRail = new GameObject("Rail").AddComponent<Rail>();
    // The rail points lie at z 0, 20, 40 and 60. At Rail's default speed of 5, the run from first
    // to last takes 12 seconds, and the game clears when the last point is reached.
    manager.currentRail.points = new[] { 0, 20, 40, 60 }.Select(z => Child(manager.currentRail.gameObject, "Point", 0, 0, z)).ToArray();
    new GameObject("LevelOpening").AddComponent<LevelOpening>();
    Dialog dialog = new GameObject("Dialog").AddComponent<Dialog>();
    GameObject tutorial = Child(dialog.gameObject, "TutorialDialog", 0, 0, 0);
    tutorial.AddComponent<TutorialDialog>();
    // The tutorial stays hidden until TutorialDialog.Open activates it.
    tutorial.SetActive(false);
    dialog.specialDialogs = new[] { tutorial };
    Child(new GameObject("Stage"), "Rock", 0, 0, 50).AddComponent<Obstacle>();

    // The wave waits until the player is 20 units from it.
    GameObject wave = Child(new GameObject("Stage"), "Wave", 0, 0, 30);
    wave.AddComponent<WaitScript>().apperDist = 20;
    EnemyGroup group = Child(wave, "EnemyGroup", 0, 0, 0).AddComponent<EnemyGroup>();
    Enemy shooter = AddEnemy(group.gameObject, "Shooter", 0, 2, 0);
    MoveBase move = shooter.gameObject.AddComponent<MoveBase>();
    // ExecuteEntry moves the shooter from local (0,7,0) to its place at (0,2,0) over entryTime.
    move.entryOffset = new Vector3(0, 5, 0);
    move.exitPoint = new Vector3(10, 2, 0);
    Child(shooter.gameObject, "Model", 0, 0, 0).AddComponent<Animator>();
    ShootbySpan shootBySpan = shooter.gameObject.AddComponent<ShootbySpan>();
    shootBySpan.shotPref = ShotPrefab();
    shootBySpan.shootTimeSpan = 1.5f;
    shootBySpan.autoDifficultySetting = true;
    // The decoy is a child of the shooter, so it is a sub enemy. EnemyGroup.Init counts only top
    // enemies and skips wrong targets.
    Enemy decoy = AddEnemy(shooter.gameObject, "Decoy", -2, 0, 0);
    decoy.isWrongTarget = true;
    decoy.gameObject.AddComponent<ShootBehaviour>().shotPref = ShotPrefab();
    Enemy drone = AddEnemy(shooter.gameObject, "Drone", 2, 0, 0);
    drone.gameObject.AddComponent<SubEnemyMove>();
    drone.gameObject.AddComponent<BurstBehaviour>().burstEffect = Prefab("Burst");
    return group;
  }

  // An enemy as a scene holds it: a top one is hidden until it appears, and a sub enemy shows with
  // its parent.
  public static Enemy AddEnemy(GameObject parent, string name, float x, float y, float z)
  {
    GameObject obj = Child(parent, name, x, y, z);
    // The object stays inactive while its components are added.
    obj.SetActive(false);
    obj.AddComponent<Collider>();
    Enemy enemy = obj.AddComponent<Enemy>();
    // Both fields share one empty array.
    enemy.attachedShields = enemy.attachedWrongTarget = new Enemy[0];
    enemy.shape = Child(obj, "Shape", 0, 0, 0);
    enemy.damageEffect = Prefab("DamageEffect");
    enemy.deadEffect = Prefab("DeadEffect");
    enemy.deadEffect.AddComponent<ObjectPoolParticleEffect>();
    // GetComponentInParent also checks the parent itself. So a child of an Enemy is active, and a
    // top enemy stays hidden until it appears.
    obj.SetActive(parent.GetComponentInParent<Enemy>() != null);
    return enemy;
  }

  // The player's shot, delivered as the physics contact with the enemy.
  public static Shot Shoot(Enemy enemy, float damage)
  {
    var obj = new GameObject("PlayerShot") { tag = "PlayerShot" };
    Shot shot = obj.AddComponent<Shot>();
    shot.damage = damage;
    // The shot's collider goes to the enemy's OnTriggerEnter, the way a physics contact would.
    enemy.SendMessage("OnTriggerEnter", obj.AddComponent<Collider>());
    // The shot is destroyed right after the hit, as if it vanished on contact.
    shot.Varnish();
    return shot;
  }

  public static GameObject ShotPrefab()
  {
    GameObject prefab = Prefab("EnemyShot");
    prefab.AddComponent<Shot>();
    // Shot.Update sets rigidbody.velocity while homing on a target, so enemy shots need a
    // Rigidbody.
    prefab.AddComponent<Rigidbody>();
    return prefab;
  }

  public static GameObject Prefab(string name)
  {
    var prefab = new GameObject(name);
    prefab.SetActive(false);
    return prefab;
  }

  public static GameObject Child(GameObject parent, string name, float x, float y, float z)
  {
    var obj = new GameObject(name);
    // The parent setter keeps the world pose, so the new object stays at the origin until
    // localPosition places it relative to the parent.
    obj.transform.parent = parent.transform;
    obj.transform.localPosition = new Vector3(x, y, z);
    return obj;
  }
}
