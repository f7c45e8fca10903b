using UnityEngine;

/// <summary>
/// The move of a sub enemy, which rides with its parent: it has no entry of its own, and
/// Enemy.Appear gives it the parent's kill times.
/// </summary>
public class SubEnemyMove : MoveBase
{
  public override void ExecuteEntry()
  {
  }
}
