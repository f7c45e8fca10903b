/*
 * Runs the start of a level. It parents itself 5 units in front of the camera and locks control.
 * It then either starts rail play at once or first shows a tutorial dialog whose flag has not been
 * saved yet. Closing that dialog saves the flag and starts play, so each tutorial is shown once.
 */
using UnityEngine;

public class LevelOpening : MonoBehaviour
{
  static LevelOpening _instance;
  public static LevelOpening instance
  {
    get
    {
      // The instance is looked up lazily from the scene on first access.
      if (_instance == null)
      {
        _instance = FindObjectOfType<LevelOpening>();
      }
      return _instance;
    }
  }

  public GameObject[] levels;

  public int worldStartLevel = 1;
  public int defaultLevel = 1;

  void Awake()
  {
  }

  void Start()
  {
    GameManger.instance.enableControl = false;
    transform.parent = Camera.main.transform;
    transform.localPosition = new Vector3(0.0f, 0.0f, 5.0f);
    SaveManager.GameFlag tutorialFlag = LevelSetting.GetTutorialFlagKey(GlobalManager.instance.levelId);
    // NONE means the level has no tutorial.
    if (tutorialFlag == SaveManager.GameFlag.NONE)
    {
      StartGamePlay();
    }
    else
    {

    bool gameFlag = SaveManager.GetGameFlag(tutorialFlag);
    if (!gameFlag)
    {
      // The dialog opens 1 s later, and meanwhile the player group is placed at the rail's first
      // point.
      Invoke("TutorialDialog", 1);
      GameManger.instance.currentPlayerGroup.transform.position =
        GameManger.instance.currentRail.points[0].transform.position;
    }
    else
    {
      StartGamePlay();
    }
    }
  }

  public void TutorialDialog()
  {
    GameManger.instance.currentPc.controlable = false;
    TutorialDialog td = Dialog.instance.GetSpecialDialog(0);
    td.closeHandlerObj = gameObject;
    td.closeHandlerName = "OnTutorialDialogClose";
    SaveManager.GameFlag tutorialFlag = LevelSetting.GetTutorialFlagKey(GlobalManager.instance.levelId);
    string body = string.Empty;
    string title = string.Empty;
    // Only TutorialTimeLimit fills the text. Any other flag opens the dialog with empty strings.
    switch (tutorialFlag)
    {
      case SaveManager.GameFlag.TutorialTimeLimit:
        body = GameUtil.GetLocalizedText(GameUtil.TextId.TUTORIAL_TIME_LIMIT);
        title = GameUtil.GetLocalizedText(GameUtil.TextId.TUTORIAL_TIME_LIMIT_TITLE);
        break;
    }
    td.Open(body, title);
  }

  public void OnTutorialDialogClose()
  {
    GameManger.instance.currentPc.controlable = true;
    SaveManager.GameFlag tutorialFlag = LevelSetting.GetTutorialFlagKey(GlobalManager.instance.levelId);
    // Saving the flag makes later runs of this level skip the dialog.
    SaveManager.SetGameFlag(tutorialFlag);
    StartGamePlay();
  }

  void TitleEffect()
  {
		
  }

  void OpeningCameraAct()
  {
    float wait = 0.5f;
    float actTime = 3.5f;
    // The camera starts tilted and offset, then eases back to its local origin over 3.5 s after a
    // 0.5 s wait. The player moves to z 5 in the same way.
    Camera.main.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(30, 30, 5));
    iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0,
      "time", actTime, "delay", wait,
      "easetype", iTween.EaseType.easeOutQuint, "islocal", true));
      
      Camera.main.gameObject.transform.localPosition = new Vector3(0, 3, 3);
    iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0,
      "time", actTime, "delay", wait,
      "easetype", iTween.EaseType.easeOutQuint, "islocal", true));

    GameManger.instance.currentPc.transform.localPosition = new Vector3(-2, 3, -1);
    iTween.MoveTo(GameManger.instance.currentPc.gameObject, iTween.Hash("x", 0, "y", 0, "z", 5,
      "time", actTime, "delay", wait,
      "easetype", iTween.EaseType.easeOutQuint, "islocal", true));
      

    // 0.5 + 3.5 gives 4 s, so play starts when the tweens end.
    Invoke("StartGamePlay", wait + actTime);
  }

  void StartGamePlay()
  {
    GameManger.instance.enableControl = true;
    StartCameraMove();
  }

  public void StartCameraMove()
  {
    GameManger.instance.currentRail.StartPlay();
  }

  void GoNextDialog()
  {
    
  }
  // Update is called once per frame
  void Update()
  {
  }
}
