/*
 * Checks the motion components on plain objects over single frames or several seconds: looping
 * moves, cancelling a course's rotation, trailing a course, and a snake measuring the gaps between
 * its nodes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MotionTests : SceneTest
{
  [Fact]
  public void LoopingMovesMoveTheirAnchor()
  {
    // Level 2 supplies the player group that the spinner's anchor moves under.
    Program.BuildLevel(2);
    var holder = new GameObject("Holder");
    // MoveUpDown sits on a child but moves Holder, whose height reads about 1 at 0.5 s, 1.9 at 1.1
    // s and 0.9 at 1.6 s.
    Program.Child(holder, "UpDown", 0, 0, 0).AddComponent<MoveUpDown>().span = 1;
    var spinner = new GameObject("Spinner");
    GameObject anchor = Program.Child(spinner, "MoveAnchor", 0, 0, 0);
    MoveRotate rotate = spinner.AddComponent<MoveRotate>();
    // A degree of 0.25 is a quarter turn, read as 90 on y.
    rotate.degree = 0.25f;
    rotate.span = 1;
    EngineLoop.Run(0.5f);
    Assert.Equal(1, holder.transform.localPosition.y, 0.1f);
    Assert.Same(Manager.currentPlayerGroup.transform, anchor.transform.parent);
    Assert.Same(anchor.transform, spinner.transform.parent);
    EngineLoop.Run(0.6f);
    Assert.Equal(90, anchor.transform.localRotation.eulerAngles.y, 0.1f);
    Assert.Equal(1.9f, holder.transform.localPosition.y, 0.1f);
    EngineLoop.Run(0.5f);
    Assert.Equal(0.9f, holder.transform.localPosition.y, 0.1f);
  }

  [Fact]
  public void CourceRotCancelsTheCourseRotation()
  {
    var course = new GameObject("Course");
    course.transform.rotation = Quaternion.Euler(10, 20, 30);
    CourceRot rot = Program.Child(course, "Rot", 0, 0, 0).AddComponent<CourceRot>();
    rot.cource = course;
    EngineLoop.Step(1.0f / 60);
    Assert.Equal(0, (rot.transform.forward - Vector3.forward).magnitude, 3);
    Assert.Equal(0, (rot.transform.rotation * Vector3.up - Vector3.up).magnitude, 3);
  }

  [Fact]
  public void TraceCourceFollowsDelayFramesBehindAndAbove()
  {
    var course = new GameObject("Course");
    TraceCource trace = new GameObject("Trace").AddComponent<TraceCource>();
    trace.cource = course;
    trace.delayFrame = 10;
    for (int i = 0; i < 20; i++)
    {
      course.transform.position = new Vector3(0, 0, i);
      EngineLoop.Step(1.0f / 60);
    }
    // With the course at z 19 after the last step, the trace is at z 10 and 0.5 above it.
    Assert.Equal(0, (new Vector3(0, 0.5f, 10) - trace.transform.position).magnitude, 3);
    Assert.True(trace.transform.forward.z > 0.99f);
  }

  [Fact]
  public void SnakeCtrlMeasuresItsGapsAndMovesTheHead()
  {
    SnakeCtrl snake = new GameObject("Snake").AddComponent<SnakeCtrl>();
    Animator animator = snake.gameObject.AddComponent<Animator>();
    snake.nodes = new[] { 0, 1, 3 }.Select(z => Program.Child(snake.gameObject, "Node", 0, 0, z).transform).ToArray();
    EngineLoop.Step(1.0f / 60);
    // Each distance is the gap to the next node, and the last node's distance is 0.
    Assert.Equal(new float[] { 1, 2, 0 }, snake.distances);
    Assert.False(animator.enabled);
    Assert.Equal(0, (new Vector3(-1, -2, 0) - snake.nodes[0].localPosition).magnitude, 3);
  }
}
