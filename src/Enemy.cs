/*
 * Tracks an enemy's hit points and turns player shots into damage, death, stars and time bonuses.
 * Awake links a non-immortal enemy to the nearest Enemy above it and to its EnemyGroup. The Appear
 * coroutine then activates it, records when it appeared and starts its move, shoot and tween
 * components before starting its children. Hits flow from OnTriggerEnter through OnHitShot to
 * OnDamage. Wrong targets fire back at the player and vanish; others lose hp and, at zero, call
 * GenerateStars and DieAndDestroy. OnDead runs once per enemy: it unregisters the enemy, notifies
 * a receiver, releases the children through ExitFromStage and informs the group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
		public GameObject deadEffect;
		public GameObject damageEffect;
		public float hp = 8;
		public float starRate;
		public Animator animator;
		private bool isDead = false; //死亡後はダメージを受けなくする判定
    [SerializeField]private float fastTime;
    /// <summary>
    /// Set in Appear together with fastTime. Both are compared against how long the enemy has been
    /// alive to rate a kill.
    /// </summary>
    private float veryFastTime;
    public static StarTexture starTexture;
    public bool isImmortal = false;
    public Enemy[] attachedShields;
		public Enemy[] attachedWrongTarget;
		public GameObject OnDeadReceiver;
  	public string OnDeadReceiverHandler;
	  public bool isWrongTarget;
    private ShootBehaviour shoot;
    public GameObject shape;
  	public bool isSubEnemy;
		public Enemy parentEnemy;
		public bool appearWhenParentDie;
  	public Vector3 velocityWhenParentDie;
	  public BurstBehaviour burstBehaviour;
    public bool forceTogameClear;
    public SkinnedMeshRenderer skinRenderer;
    bool initialized = false;
    public ParticleSystem treasureHalo;
    public bool moving = true;
    //星などを出す隠し球かどうか
    public bool isTreasureBox = false;
    public Transform starEmitPoint;
	
	public int gainArrow = 3;
    public int gainTime = 3;
    public int[] gainStars = new int [] { 1, 2, 3 };

    public bool reflectWhenImmortal = true;
    Shot tmpShot;

  public List<Enemy> childEnemies = new List<Enemy>();
  public bool releaseChildren = true;
  public float destroyAfterParentDie = 2.0f;
  public int deadSoundIndex = 2;

  bool appeared = false;
  public float appearDelay;
  float appearTime;
  /// <summary>
  /// Starts at the lowest float so the first hit always passes. After each applied hit it becomes
  /// now + 0.1 s, giving a short window in which further damage is ignored.
  /// </summary>
  float nextDamageTime = -float.MaxValue;
  public float exitSpeedWhenParentDie = 10.0f;

  public static void InitWithHierarchy()
  {
  }

  private void Init()
  {
    // Awake calls this, and the flag keeps the parent registration and the group count from being
    // repeated.
    if (initialized)
      return;
    initialized = true;
    if (!isSubEnemy)
    {
      // The search starts at the parent, so this enemy never finds itself as its own parent.
      if (parentEnemy == null && transform.parent)
      {
        parentEnemy = transform.parent.GetComponentInParent<Enemy>();
      }

      
      // Only mortal children are tracked by the parent. Children that are not wrong targets also
      // raise the group's remaining count, so this path needs an EnemyGroup among the ancestors.
      if (!isImmortal && parentEnemy)
      {
        isSubEnemy = true;       
        parentEnemy.childEnemies.Add(this);
				if (!isWrongTarget)
				{
					var group = transform.parent.GetComponentInParent<EnemyGroup>();
					group.Init();					
					group.IncrementEnemyRemain();
				}
      }
    }
    
    // Such enemies stay hidden and cannot be hit until AppearWhenParentDie turns the collider and
    // renderer back on.
    if (appearWhenParentDie)
    {
      collider.enabled = false;
      if (!skinRenderer)
        skinRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
      skinRenderer.enabled = false;
    }
  }

    void Awake ()
    {
      Init();
    }

		// Use this for initialization
		protected void Start ()
		{
				animator = GetComponentInChildren<Animator> ();
				burstBehaviour = GetComponent<BurstBehaviour>();
		}
	
		// Update is called once per frame
		private void Update ()
		{
		}
	
		void OnTriggerEnter (Collider c)
		{
				if (c.gameObject.CompareTag ("PlayerShot")) {
					Shot shot =		c.gameObject.GetComponent<Shot>();
          // Shots with enemyHitContinusCheck set deal no damage when they enter the trigger.
          if (!shot.enemyHitContinusCheck)						
            OnHitShot (shot, shot.damage);
				}
		}

    void ReStartMoving(){
      moving = true;
    }

    public void OnHitShot(Shot shot, float damage)
		{
			// Filters out hits inside the post-damage window before OnDamage runs, and that
			// includes the wrong-target path, which ignores the window itself.
			if (nextDamageTime < Time.time)
				OnDamage(shot, damage);
		}
		/// <summary>
		/// Fires the cached ShootBehaviour's shot straight at the player at speed 30. Shoot returns
		/// null when shooting is disabled or the game is over.
		/// </summary>
		void RevengeShoot(){
			var shot = shoot.Shoot();
			if (!shot) {
        MonoBehaviour.print("no revengeShot");
        return;
			}
			shot.rigidbody.velocity = 
				30.0f * (GameManger.instance.currentPc.transform.position - transform.position).normalized;			
		}

    public void OnWrongHit(Shot shot, bool destroy = true)
		{
			EffectPanel.instance.WrongEffect(transform.position);
			shot.Varnish();

			shoot = GetComponent<ShootBehaviour>();
			if (shoot)
			{
				// With one shot at 0.5 s spacing, the loop schedules a single revenge shot at
				// delay 0. The object is destroyed after (1 + 1) × 0.5 = 1 s, so the invoke can
				// still run while the shape and collider are already hidden.
				float shotCount = 1.0f;
				float shotInterval = 0.5f;
				for (float i = 0.0f; i < shotCount; i++) {
					Invoke("RevengeShoot", i * shotInterval);
				}
				if(destroy) {
					shape.SetActive(false);
					collider.enabled = false;
					Destroy(gameObject, (shotCount + 1.0f) * shotInterval);
					isDead = true;
				}
			}
			else if (destroy)
			{
				Destroy(gameObject);
				isDead = true;
			}
			
			AudioManager.instance.PlaySE(10, 0, 1f, 1f);
		}

		public void OnDamage(Shot shot, float damage){
			// A wrong target reacts only to a real shot and only while active. A null shot falls
			// through to normal damage.
			if(isWrongTarget && shot != null && gameObject.activeSelf){
				OnWrongHit(shot);
				return;
			}
			
			if (nextDamageTime < Time.time)
			{
				if (animator)
					animator.SetTrigger("Hit");
					
				if (animator)
					animator.SetTrigger("Damage");
				// Movement pauses for 0.2 s on each applied hit.
				moving = false;
				
				
                Invoke("ReStartMoving", 0.2f);
				nextDamageTime = Time.time + 0.1f;

				hp -= damage;

				if (hp > 0)
				{
					AudioManager.instance.PlaySE(deadSoundIndex, 3, 1, 1f);
				}
				else
				{
					
				AudioManager.instance.PlaySE(deadSoundIndex, 3, 1, 1f);
				}
			}

			// This check runs whether or not the window allowed damage. A hit inside the window on
			// a living enemy still spawns the damage effect below.
			if (hp <= 0)
			{
				if (isTreasureBox)
				{
					// The shot is kept so that the delayed AfterTreasureBoxEffect can rate the
					// kill. The stars appear at 0.3 s and the box is destroyed at 2.5 s.
					tmpShot = shot;
					MoveBase mb = GetComponent<MoveBase>();
					if(mb) {
						mb.Stop();
					}
					
					GetComponent<Collider>().enabled = false;
					TreasureBoxEffect();
					
					// Stops the tweens on the parent so the box holds its place during the effect.
					var uiTweens = transform.parent.GetComponents<UITweener>();
					foreach(var uiTween in uiTweens) {
						uiTween.enabled = false;
					}
					
					Invoke("AfterTreasureBoxEffect",0.3f);
					Invoke("DieAndDestroy",2.5f);
				}
				else
				{
					GenerateStars(shot);
					DieAndDestroy();
				}
			}
			else
			{
				GameObject efc = Instantiate(damageEffect) as GameObject;
				efc.transform.parent = transform.parent;
				efc.transform.position = this.transform.position;
				Destroy(efc, 1.5f);
			}
		}
		private void AfterTreasureBoxEffect()
		{
			GenerateStars(this.tmpShot);
		}
		private void GenerateStars(Shot shot)
		{
			// A null shot marks a kill not made by a player shot. It gets fixed star counts and
			// the Time_Spike bonus.
			bool noShot = shot == null;

			//エフェクト
			GameObject eft = ObjectPool.instance.GetGameObject(deadEffect, transform.position, Quaternion.identity);
      eft.transform.LookAt(Camera.main.transform.position);
      eft.GetComponent<ObjectPoolParticleEffect>().ReleaseDelay(2);
			
			//評価
			var evaluation = FeedBackLabel.Evaluate.Normal;
			// Example: with fastTime 5 and veryFastTime 3, death 2.5 s after appearing rates
			// Sonic, 4 s rates Quick and 6 s rates Normal.
			float appearToDeadTime = Time.time - appearTime;
      if (appearToDeadTime < veryFastTime)
      {
        evaluation = FeedBackLabel.Evaluate.Sonic;
      }
      else if (appearToDeadTime < fastTime)        
      {
        evaluation = FeedBackLabel.Evaluate.Quick;
      }
			
			if (evaluation != FeedBackLabel.Evaluate.Normal && !noShot)
			{
				var feedbackLabel = AddFeedbackEffect(evaluation);
				if (shot != null){
					shot.feedbackLabels.Add(feedbackLabel);
        }
			}
			
			// The rating is offset by one to index gainStars, so the array must be long enough for
			// every rating's value plus one.
			int generateStarCount = gainStars[(int)evaluation+1];
			
			// Sets the delay between stars. 1 star gives 0.3 s and 3 stars give 0.2 s, and the
			// value is clamped at 0.1 s from 5 stars up. It is computed from the rating's count,
			// so the overrides below keep this spacing.
			float dispFromRate = 0.3f - 0.05f*(generateStarCount-1);
			if (dispFromRate < 0.1f)
				dispFromRate = 0.1f;
			
			
			if (noShot)
			{
				if (isTreasureBox)
				{
					// The treasure box's shields slide 16 units down over 1.2 s and are destroyed
					// after 2 s.
					generateStarCount = 20;
					if (attachedShields.Length > 0){
						foreach (var att in attachedShields){
						iTween.MoveTo(att.gameObject, iTween.Hash("position", att.transform.position + Vector3.down * 16.0f, "time", 1.2f));
						  Destroy(att.gameObject, 2.0f);
						}
					}
				}
				else
				{
					generateStarCount = 3;
				}
				
				
				// A kill with no shot gains Time_Spike in place of its rating's time.
				GameManger.instance.AddRemainTime(
						GameManger.instance.Time_Spike);
			}
			else
			{
				switch (evaluation)
				{
				case FeedBackLabel.Evaluate.Sonic:
					GameManger.instance.AddRemainTime(GameManger.instance.Time_Sonic);
					break;
				case FeedBackLabel.Evaluate.Quick:
					GameManger.instance.AddRemainTime(GameManger.instance.Time_Quick);
					break;
				case FeedBackLabel.Evaluate.Normal:
					GameManger.instance.AddRemainTime(GameManger.instance.Time_Normal);
					break;
				default:
					break;
				}
				
			}
			
			Vector3 pos = transform.position;
			// Treasure boxes emit from starEmitPoint, which must be assigned for them.
			if (isTreasureBox)
			{
				pos = starEmitPoint.transform.position;
			}        
      for (int i = 0; i < generateStarCount; i++)
      {
        // Star i starts i × dispFromRate seconds later, so the stars come out one after another.
        EffectPanel.instance.AddStarEffect(pos, i * dispFromRate);
      }
    }
		
		private void TreasureBoxEffect()
		{
			animator.SetTrigger("GoalEffect");
			treasureHalo.startSpeed = 3.0f;
			// Stops the halo from emitting new particles.
			treasureHalo.enableEmission = false;
		}
		
		private void DieAndDestroy()
		{
			// Unity destroys the object at the end of the frame, so OnDead still runs on an intact
			// object.
			Destroy(gameObject);
			OnDead();
		}
		
		public void OnDead(bool isNaturalDeath = false)
		{
			
			// Makes OnDead idempotent. A wrong target is marked dead but skips the unregistering,
			// the notifications and the child release.
			if (isDead) return;     
      isDead = true;
			if (isWrongTarget) return;
      
      GameManger.instance.UnregisterEnemy(this);

			if (OnDeadReceiver)
			{
        OnDeadReceiver.SendMessage(OnDeadReceiverHandler, null, SendMessageOptions.DontRequireReceiver);
			}
       
      // Each living child is moved to this enemy's parent and made independent. If releasing is
      // on, it exits toward this enemy's MoveBase exit point, or toward the local origin when
      // there is no MoveBase.
      foreach (var child in childEnemies)
			{
        if (!child.isDead)
				{
          
          child.transform.parent = transform.parent;
          child.parentEnemy = null;          
          child.isSubEnemy = false;

          if (releaseChildren)
          {
            Vector3 exitPoint = Vector3.zero;
            var moveBase = GetComponent<MoveBase>();
            if (moveBase)
            {
              exitPoint = moveBase.GetExitPoint();      
            }
            child.ExitFromStage(exitPoint, isNaturalDeath);
          }
				}
			}                
			


      if (transform.parent)
      {
        var group = transform.parent.GetComponentInParent<EnemyGroup>();
        if (group)
          group.OnEnemyDie();
      }

      if (forceTogameClear)
      {
        GameManger.instance.currentRail.ForceToGameClear();
      }
		}

    /// <summary>
    /// Exit time is distance ÷ speed. For example, 20 units at the default 10 takes 2 s.
    /// </summary>
    private void ExitFromStage(Vector3 exitPoint, bool isNaturalDeath)
    {
      float totalTime = ((exitPoint - transform.localPosition).magnitude / exitSpeedWhenParentDie);
			if(attachedShields.Length > 0){
				foreach (var att in attachedShields){
					Destroy(att.rigidbody);
				}
			}
			if(attachedWrongTarget.Length > 0){
				foreach (var att in attachedWrongTarget){
					Destroy(att.rigidbody);
				}
			}
			if (isWrongTarget)
      {
        if (isNaturalDeath) {
          CompleteExit();
        } else {
          // A wrong target drops 40 world units and takes 40 ÷ exitSpeedWhenParentDie seconds,
          // which is 4 s at the default speed. After a natural death it is removed at once.
          exitPoint = transform.position + Vector3.down * 40.0f;
          totalTime = 40.0f / exitSpeedWhenParentDie; 
          iTween.MoveTo(gameObject, iTween.Hash("position", exitPoint, "islocal", false, "time", totalTime,
          "oncomplete", "CompleteExit", "easetype", iTween.EaseType.easeInQuint));
        } 
      }
			else if (appearWhenParentDie)
      {
        if (isNaturalDeath) {
          CompleteExit();
        } else {
          Invoke("AppearWhenParentDie", 0.1f);
        }
			}
      else
      {
        float delay = 0;
        if (burstBehaviour)
        {          
          // Gives the burst its own 0.3 s before the exit move starts.
          delay = 0.3f;
          burstBehaviour.OnExit(delay);
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", exitPoint, "islocal", true, "time", totalTime, "delay", delay,
        "oncomplete", "CompleteExit", "easetype", iTween.EaseType.linear));
      }
    }

		
    private void AppearWhenParentDie()
    {
        rigidbody.useGravity = true;        
        Transform playerGroup = GameManger.instance.currentPlayerGroup.transform;
        // VelocityChange adds velocityWhenParentDie directly, rotated into the player group's
        // orientation.
        rigidbody.AddForce( playerGroup.rotation * velocityWhenParentDie, ForceMode.VelocityChange);
	      collider.enabled = true;
      
      skinRenderer.enabled = true;
      var shootBySpan = GetComponent<ShootbySpan>();
      if (shootBySpan)
      {
        shootBySpan.shootEnabled = true;
        shootBySpan.OnEnter();
      }

      // The revealed enemy lives for destroyAfterParentDie seconds and then goes through
      // CompleteExit.
      Invoke("CompleteExit", destroyAfterParentDie);
    }

    private void CompleteExit()
    {
      Destroy(gameObject);
      OnDead();
    }
		
		private FeedBackLabel AddFeedbackEffect(FeedBackLabel.Evaluate evaluation)
		{
			GameObject obj = EffectPanel.instance.AddEffect(EffectPanel.instance.feedbackPreafb, transform.position, FeedBackLabel.isAdministeredByObjectPool);
			FeedBackLabel script = obj.GetComponent<FeedBackLabel>();
			script.SetTexture(evaluation);
			// The label removes itself after 1 s.
			script.DestroyObject(1.0f);
      return script;
		}
    


    public IEnumerator Appear()
    {
      yield return new WaitForSeconds(appearDelay);
      // The enemy is registered before the game-over check, so after game over it stays registered
      // but inactive.
      GameManger.instance.RegisterEnemy(this);
			if (GameManger.instance.isGameOver)
				yield break;
			appeared = true;
			appearTime = Time.time;
      gameObject.SetActive(true);

      var move = GetComponents<MoveBase>();
			for (int i = 0; i < move.Length; i++){				
				move[i].ExecuteEntry();
			}
      
      var shoot = GetComponents<ShootBehaviour>();
      for (int i = 0; i < shoot.Length; i++)
      {
        shoot[i].OnEnter();
      }
      
      
      var tween = GetComponentsInChildren<UITweener>();
      for (int i = 0;i < tween.Length; i++)
      {
        tween[i].ResetToBeginning();
        tween[i].Play();
      }
      var moveBehaviour = GetComponent<MoveBase>();
      
      if (moveBehaviour)
      {
        // A sub-enemy move copies the parent's thresholds. The parent has already set them,
        // because children start only at the end of the parent's Appear.
        if (isSubEnemy && (moveBehaviour is SubEnemyMove))
        {
          var subEnemyMove = (SubEnemyMove)moveBehaviour;
          subEnemyMove.veryFastTime = parentEnemy.veryFastTime;
          subEnemyMove.fastTime = parentEnemy.fastTime;
        }
				fastTime = moveBehaviour.GetFastTime();
				veryFastTime = moveBehaviour.GetVeryFastTime();
				
      }
      else
      {
        // These defaults apply when there is no MoveBase: under 3 s alive rates Sonic and under 5
        // s rates Quick.
        fastTime = 5.0f;
        veryFastTime = 3.0f;
      }
      foreach (var child in childEnemies)
			{
        if (!child.isDead)
				{
          // Children appear at once, and their coroutines run on this enemy.
          child.appearDelay = 0;
				  StartCoroutine(child.Appear());
				}
			}			
    }
    
    public void OnGameOver()
    {
      if (animator)
      {
        animator = GetComponentInChildren<Animator>();
        animator.enabled = true;
        animator.SetTrigger("Attack");
      }
    }

    public void BakeProperty()
    {
      // Caches the ShootBehaviour. OnWrongHit fetches it again before firing back.
      ShootBehaviour shootBehaviour = GetComponent<ShootBehaviour>();
      if (shootBehaviour)
      {
        shoot = shootBehaviour;

      }
    }
	}
