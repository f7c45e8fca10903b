/*
 * Fires repeatedly: OnEnter schedules Execute after startDelay. Execute can scale speed and homing
 * by difficulty and distance, plays Attack and shoots 0.7 s later, then schedules itself again
 * every shootTimeSpan seconds.
 */
using UnityEngine;

public class ShootbySpan : ShootBehaviour
{
  public Animator animator;
  public float startDelay;
  public float shootTimeSpan = 1.0f;
  public bool autoDifficultySetting = false;
  bool autoDifficultySettingFinished = false;
  public enum Difficulty
  {
    Difficulty_1, Difficulty_2, Difficulty_3, Difficulty_4, Difficulty_5
  }
  float[] shotSpeedRate = new float[5]
  {
    0.0f, 0.25f, 0.5f, 0.75f, 1.0f
  };
  float[] shotHomingRate = new float[5]
  {
    0.0f, 0.025f, 0.05f, 0.075f, 0.1f
  };
  public Difficulty shotDifficulty = Difficulty.Difficulty_3;

	// Use this for initialization
	void Start ()
	{
		animator = GetComponentInChildren<Animator> ();
	}
  public override void OnEnter()
  {
    Invoke("Execute", startDelay);
  }
  public void Execute()
  {
    if (autoDifficultySetting)
    {
			// Speed grows with local z beyond 10. For example, Difficulty_3 has rate 0.5, so at z
			// 30 the speed is 6 + 0.5 × 20 = 16 and homing is 0.05 × 20 = 1.0 s.
			shotSpeed = 6.0f + shotSpeedRate[(int)shotDifficulty] * (transform.localPosition.z - 10);
      if (shotDifficulty == Difficulty.Difficulty_1)
      {
        homingTimeLimit = 0.0f;
      }
      else
      {
				homingTimeLimit = 0.0f + shotHomingRate[(int)shotDifficulty] * (transform.localPosition.z - 10);
      }
      autoDifficultySettingFinished = true;
    }

    if (animator && (shootEnabled))
    {
      animator.SetTrigger ("Attack");
      Invoke("ShootAndSetNext", 0.7f);
    }
    else
		{
      ShootAndSetNext();
		}
  }

  void ShootAndSetNext()
  {
    transform.LookAt(GameManger.instance.currentPc.transform.position);
    Shoot();
    // A span of zero or less gives a single shot, and disabling the component stops the loop.
    if (shootTimeSpan > 0 && enabled)
    {
      Invoke("Execute", shootTimeSpan);
    }
  }
}
