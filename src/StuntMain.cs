using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class StuntMain : MonoBehaviour {
 
  /// <summary>
  /// Seconds a combo stays open after a stunt ends. Update refills combotimepast with this value on
  /// each stunt end and drops ComboMultiplier back to 1 once it runs out.
  /// </summary>
  public float ComboWaitTime = 3;
  /// <summary>
  /// Highest scene index that still has a following level; LoadNextLevel and LevelCompletet compare
  /// ThisLevelID against it.
  /// </summary>
  public int maxlevel = 20;

  public RCCCarControllerV2 NormalCarContol;
  public RCCCarControllerV2 MonsterTruckCarContol;
  public RCCCarControllerV2 MiniCarContol;
  public GameObject NormalStuntCar;
  public Transform MonsterTruckSpawnPoint;
  public Transform MiniSpawnPoint;
  public GameObject MonsterTruck;
  public Transform TruckNormalSpawnPoint;
  public Transform TruckMiniSpawnPoint;
  public GameObject Mini;
  public Transform MiniNormalSpawnPoint;
  public Transform MiniTruckSpawnPoint;
  public GameObject StartUI;
  public GameObject GameUI;
  public GameObject MenuUI;
  public GameObject LevelCompletUI;
  public GameObject GameOverUI;
  public GameObject CountDownUI;
  public GameObject StartButton;
  /// <summary>
  /// Length of the start countdown in seconds. Start, ExitPause and each continue copy it into
  /// CurrentCountDown.
  /// </summary>
  public int CountDown;
  private float CurrentCountDown;
  public bool CountdownActive;
  public Text CountdownText;
  public bool LevelStarted;
  public RCCCarCamera CamControl;
  public GameObject SwitchEffect;
  public string CurrentType;
  /// <summary>
  /// Seconds the upside-down camera stays on after DoCamFlip enables it; Update counts
  /// SwitchGravityTime down from this value.
  /// </summary>
  public float SwitchGravityActiveTime;
  private float SwitchGravityTime;
  public bool GravitySwitched;
  public string GameFeedBack;
  public Text GameText;
  public Text TireCount;
  public int CollectedTires;
  public Image TimeFeedBack;
  /// <summary>
  /// Remaining level time in seconds. Start sets it to 100 and the time bar divides by 100, so time
  /// added by a continue can push it past a full bar.
  /// </summary>
  public float GameTime;
  public float CurrentTime;
  public float Precents;
  public RCCCarControllerV2 currentCar;
 
  /// <summary>
  /// Base points per whole second of air, speed or drift; the fraction of a second is dropped
  /// before multiplying.
  /// </summary>
  public int AirTimePoints;
  public int DriftTimePoints;
  public int SpeedTimePoints;
  public float AirTime;
  public float DriftTime;
  public float HighSpeedTime;
  public float TotalAirTime;
  public float TotalDriftTime;
  public float TotalHighSpeedTime;
  /// <summary>
  /// Speed a car must exceed to build HighSpeedTime; the stretch ends only when speed falls
  /// strictly below this value.
  /// </summary>
  public int MinimumSpeedForPoints;
  public Text AirtimeFeedBack;
  public Text DrifTimeFeedBack;
  public Text SpeedTimeFeedBack;
  public RCCSkidmarks SkidMarkControl;
 
  public float Points;
  public Text PointsFeedBack;
  public GameObject GameUIAnchor;
  public GameObject PointFeedBack;
  public Color AirTimeColor;
  public Color SpeedTimeColor;
  public Color DriftTimeColor;
  public Color FlipColor;
 
  /// <summary>
  /// Each flag stays set while its kind of stunt is in progress, and while any of them is set the
  /// combo window does not drain.
  /// </summary>
  public bool hasDriftet;
  public bool HasHighSpeed;
  public bool wasInAir;
 
  public int AirMultiplier;
  public int SpeedMultiplier;
  public int DriftMultiplier;
  public CountRotations rotaionCounter;

  /// <summary>
  /// Thresholds read from the level data file and halved in Start; Update and LevelCompletet
  /// compare Points against them.
  /// </summary>
  public int BronzeMustHave;
  public int SilverMustHave;
  public int GoldMustHave;
  public Text StartTextBronce;
  public Text StartTextSilver;
  public Text StartTextGold;
  public int Combo;

  public AudioSource SpeakerVoice;
  public List<AudioClip> SpeakerVoices;
  /// <summary>
  /// Voice shuffle state: maxNumbers is the voice count, uniqueNumbers the pool still to draw from,
  /// and finishedList the shuffled order that SpawnPoints walks with LastRandomVoice.
  /// </summary>
  private int maxNumbers;
  private List<int> uniqueNumbers;
  private List<int> finishedList;
  public int LastRandomVoice;


  public int ThisLevelID;

  public GameObject BroncePokal;
  public GameObject SilverPokal;
  public GameObject GoldPokal;


  public Text TotalAir;
  public Text TotalSpeed;
  public Text TotalDrift;
  public Text TotalWheels;
  public Text TotalPoints;


  /// <summary>
  /// Seconds the continue offer stays open after the time runs out; oncontinuewait counts down from
  /// this value in Update.
  /// </summary>
  public float ContinueWaitTime;
  public Text ContinueTime;
  public GameObject ContinueButton;
  /// <summary>
  /// Seconds a continue adds to GameTime; Start replaces any scene value with 50.
  /// </summary>
  public int ContinueTimeAddon;
  public bool ContinueActive;
  private float oncontinuewait;
  public int UsedContinues;
  public bool PlayVideoForContinue;
  public bool HeadLightsOn;

  public string LevelTitle;
  public string LevelStage;
  public Color SandTitleColor;
  public Color GrasTitleColor;
  public Color IceTitelColor;
  public Color NigthTitleColor;
  /// <summary>
  /// Action QualatraVideoAdFinished runs when the ad reports back: end, main, next, levelselection,
  /// continue or restart.
  /// </summary>
  public string ToDoAfterVideoAdd;

  public Font GameFont;

  /// <summary>
  /// waitingcombo marks an open combo window, combotimepast holds the seconds left in it, and
  /// ComboMultiplier multiplies the points of the next stunt that ends.
  /// </summary>
  public bool waitingcombo;
  private float combotimepast;
  public int ComboMultiplier;

  public Image StartSterringWheelButton;
  public Image StartPadButton;
  public Image StartTiltButton;

  public Image MenuSterringWheelButton;
  public Image MenuPadButton;
  public Image MenuTiltButton;

  public AudioClip drei;
  public AudioClip zwei;
  public AudioClip eins;
  public AudioClip los;

  /// <summary>
  /// The button of the selected steering mode takes ActiveSteeringColor, and the other two take
  /// InactiveSteeringColor.
  /// </summary>
  public Color32 InactiveSteeringColor = new Color32(255,59,8,255);
  public Color32 ActiveSteeringColor = new Color32(69,14,0,255);

  private AudioClip YouLose0;
  private AudioClip YouLose1;
  private AudioClip YouLose2;
  private AudioClip YouWin;
  public QualatraLevelLogs LevelLogger;

  public List<AudioClip> AmbientSounds;
  public AudioSource AmbientAudio;


  public Slider TiltSensivity;

  public bool Development;

  //things which must be detached if a level starts
  public Transform canvas;
  public Transform monstercar;
  public Transform minicar;
  
  public TextAsset dataFile;
 
  public GameObject ControlTitle;
  public GameObject ControlMenu;
  public Image[] MobileControlMenu;
  public Image[] MobileControlStart;

  /// <summary>
  /// Running count that Counter raises toward Points.
  /// </summary>
  private int score;

  void Awake()
  {
    // Shows the start screen before Start runs and opens the combo timer at its full length, so
    // the first stunt's window begins complete.
    StartUI.SetActive(true);
    GameUI.SetActive(false);
    combotimepast = ComboWaitTime;
  }


  /// <summary>
  /// Builds finishedList as a random permutation of 0 to maxNumbers - 1. It draws a random
  /// remaining value from uniqueNumbers and removes it, so no index repeats. Both lists must be
  /// empty on entry, which is why callers replace them with new lists first. With three voices, one
  /// run might give 2, 0, 1.
  /// </summary>
  public void CreateRandomVoiceArray()
  {
    for (int i = 0; i < maxNumbers; i++)
    {
      uniqueNumbers.Add(i);
    }

    for (int i = 0; i < maxNumbers; i++)
    {
      // Random.Range with integer bounds excludes the upper bound, so the draw always lands on an
      // existing entry of the shrinking pool.
      int Idx = uniqueNumbers[UnityEngine.Random.Range(0, uniqueNumbers.Count)];
      finishedList.Add(Idx);
      uniqueNumbers.Remove(Idx);
    }
  }

  void OnLevelWasLoaded(int level)
  {
   
  }
  /// <summary>
  /// When set, the level is a circuit race: Start reads no threshold row and leaves the title
  /// labels alone, and StartGame skips the countdown.
  /// </summary>
  public bool racelevel;
  public CircuitManager circuitmanager;
  // Use this for initialization
  void Start()
  {
    // Sets up the level in a fixed order: data row, scene references, clips, voice shuffle, UI
    // layout, vehicle tuning, cleared counters and last the control mode. The control mode comes
    // last because SwitchToTiltControl reads TiltSensivity, which is restored just before it.
    ThisLevelID = Application.loadedLevel;
    // Headlights turn on for every scene whose index is 18 or higher.
    if (ThisLevelID - 2 >= 16)
    {
      HeadLightsOn = true;
    }
    dataFile = Resources.Load("levelscores") as TextAsset;
    // Each line of the file describes one level. Fields 0 to 2 hold the bronze, silver and gold
    // scores, and fields 3 and 4 hold the title and stage name.
    string[] data = dataFile.text.Split(new char[] { '\n' });
    string[][] splitData = new string[data.Length][];
    int count = 0;
    foreach (string tempString in data)
    {
      splitData[count++] = tempString.Split(new char[] { ',' });
    }
    if (!racelevel)
    {
      
      // The row index is the scene index minus 3, so scene 3 reads the first line. int.Parse
      // throws if a field is not a whole number.
      BronzeMustHave = int.Parse(splitData[ThisLevelID - 3][0]);
      SilverMustHave = int.Parse(splitData[ThisLevelID - 3][1]);
      GoldMustHave = int.Parse(splitData[ThisLevelID - 3][2]);
      LevelTitle = splitData[ThisLevelID - 3][3];
      LevelStage = splitData[ThisLevelID - 3][4];
    }
    SkidMarkControl = GameObject.Find("RCCSkidmarksManager").GetComponent<RCCSkidmarks>();
    CamControl = GameObject.Find("RCCCamera").GetComponent<RCCCarCamera>();
    minicar.parent = null;
    monstercar.parent = null;
    canvas.parent = null;
    transform.parent = null;

    // The banner is allowed on the start screen; StartGame and QualatraVideoAdFinished set
    // dontShowBannerNow back to true.
    if (GameObject.Find("QualatraAdsManager") != null)
    {
      GameObject.Find("QualatraAdsManager").GetComponent<QualatraAdsManager>().dontShowBannerNow = false;
    }
    
    AmbientAudio = GameObject.Find("ambientAudio").GetComponent<AudioSource>();
    // These five ambient clips are added to any clips already set in the inspector, and one of the
    // combined list is picked at random further down.
    AmbientSounds.Add(Resources.Load("ambientclip1") as AudioClip);
    AmbientSounds.Add(Resources.Load("ambientclip2") as AudioClip);
    AmbientSounds.Add(Resources.Load("ambientclip3") as AudioClip);
    AmbientSounds.Add(Resources.Load("ambientclip4") as AudioClip);
    AmbientSounds.Add(Resources.Load("ambientclip5") as AudioClip);

    YouLose0 = Resources.Load("You_lose_0") as AudioClip;
    YouLose1 = Resources.Load("You_lose_1") as AudioClip;
    YouLose2 = Resources.Load("You_lose_2") as AudioClip;
    YouWin = Resources.Load("You_win_1") as AudioClip;

    drei = Resources.Load("3") as AudioClip;
    zwei = Resources.Load("2") as AudioClip;
    eins = Resources.Load("1") as AudioClip;
    los = Resources.Load("Go") as AudioClip;

    // Shuffles cover every speaker voice, indices 0 to Count - 1.
    maxNumbers = SpeakerVoices.Count;
    uniqueNumbers = new List<int>();
    finishedList = new List<int>();
    CreateRandomVoiceArray();
    

    MenuUI.SetActive(false);
    StartUI.SetActive(true);
    GameUI.SetActive(false);
    RectTransform rect = GameObject.Find("StartButton").GetComponent<RectTransform>();
    rect.anchoredPosition = new Vector3(-180, 250, 0);
    RectTransform back = GameObject.Find("Back").GetComponent<RectTransform>();
    back.anchoredPosition = new Vector3(80, 250, 0);

    // The time bar reads full at 100 because Update divides GameTime by 100 for its fill amount.
    GameTime = 100;

    // Integer halving rounds down, so a file value of 301 becomes 150.
    BronzeMustHave = BronzeMustHave / 2;
    SilverMustHave = SilverMustHave / 2;
    GoldMustHave = GoldMustHave / 2;

    ContinueTimeAddon = 50;

    MonsterTruck.SetActive(false);
    Mini.SetActive(false);
    // The time scale is set to 1 before the steering setup below, so those calls do not take their
    // resume-from-pause path.
    Time.timeScale = 1;

    if (GameObject.Find("QualatraLevelLogs") != null)
    {
      LevelLogger = GameObject.Find("QualatraLevelLogs").GetComponent<QualatraLevelLogs>();
    }

    if (!racelevel)
    {

    
    Text title = GameObject.Find("TrackTitle").GetComponent<Text>();
    title.text = LevelStage;
    Text stage = GameObject.Find("TrackStage").GetComponent<Text>();
    stage.text = LevelTitle;
    // The stage name selects the title color; any other name keeps the label's own color.
    if (LevelStage=="Sand Track")
    {
      title.color = SandTitleColor;
    }
    else if (LevelStage == "Gras Track")
    {
      title.color = GrasTitleColor;
    }
    else if (LevelStage == "Ice Track")
    {
      title.color = IceTitelColor;
    }
    else if (LevelStage == "Night Track")
    {
      title.color = NigthTitleColor;
    }
      }
    

    // Each vehicle gets its own steering limits. The mini and the monster truck allow a wheel
    // angle of 60, against 45 for the normal car.
    NormalCarContol.steeringWheelMaximumsteerAngle = 45;
    NormalCarContol.highspeedsteerAngle = 10;
    NormalCarContol.highspeedsteerAngleAtspeed = 80;
    MiniCarContol.steeringWheelMaximumsteerAngle = 60;
    MiniCarContol.highspeedsteerAngle = 15;
    MiniCarContol.highspeedsteerAngleAtspeed = 80;
    MonsterTruckCarContol.steeringWheelMaximumsteerAngle = 60;
    MonsterTruckCarContol.highspeedsteerAngle = 30;
    MonsterTruckCarContol.highspeedsteerAngleAtspeed = 80;

    if (HeadLightsOn)
    {
      NormalCarContol.headLightsOn = true;
      MiniCarContol.headLightsOn = true;
      MonsterTruckCarContol.headLightsOn = true;
    }
    else
    {
      NormalCarContol.headLightsOn = false;
      MiniCarContol.headLightsOn = false;
      MonsterTruckCarContol.headLightsOn = false;
    }

    // Default tilt multiplier, replaced below by twice the saved slider value when one exists.
    NormalCarContol.gyroTiltMultiplier = 0.5f;
    MiniCarContol.gyroTiltMultiplier = 0.5f;
    MonsterTruckCarContol.gyroTiltMultiplier = 0.5f;

    ContinueActive = false;
    PlayVideoForContinue = false;
    UsedContinues = 0;
    oncontinuewait = ContinueWaitTime;

    StartTextBronce.text = BronzeMustHave.ToString();
    StartTextSilver.text = SilverMustHave.ToString();
    StartTextGold.text = GoldMustHave.ToString();
    LevelCompletUI.SetActive(false);
    GameOverUI.SetActive(false);

    TotalDriftTime = 0;
    TotalAirTime = 0;
    TotalHighSpeedTime = 0;
    BroncePokal.SetActive(false);
    SilverPokal.SetActive(false);
    GoldPokal.SetActive(false);

    PointsFeedBack.text = "0 " + "Points";
    // The normal car starts as the active car. SwitchCar acts only when CurrentType names the car
    // actually in use.
    currentCar = NormalCarContol;
    AirtimeFeedBack.text = string.Empty;
    DrifTimeFeedBack.text = string.Empty;
    SpeedTimeFeedBack.text = string.Empty;
    CollectedTires = 0;
    TireCount.text = CollectedTires.ToString();

    GameFeedBack = string.Empty;
    CamControl = GameObject.Find("RCCCamera").GetComponent<RCCCarCamera>();
    SpeakerVoice = CamControl.GetComponent<AudioSource>();
    LevelStarted = false;
    StartUI.SetActive(true);
    GameUI.SetActive(false);
    currentCar = NormalCarContol;
    // All three cars stay locked until the countdown in Update reaches GO, which unlocks only
    // currentCar.
    NormalCarContol.canControl = false;
    MonsterTruckCarContol.canControl = false;
    MiniCarContol.canControl = false;
    CurrentCountDown = CountDown;
    AmbientAudio.clip = AmbientSounds[UnityEngine.Random.Range(0, AmbientSounds.Count)];
    AmbientAudio.Play();

    // Outside Development, only mobile platforms get touch controls and the saved steering mode,
    // and other platforms hide every mobile control image. Development takes the mobile path on
    // any platform.
    if (!Development)
    {
      if (Application.isMobilePlatform)
      {
        NormalCarContol.mobileController = true;
        MonsterTruckCarContol.mobileController = true;
        MiniCarContol.mobileController = true;

        if (PlayerPrefs.HasKey("slidersens"))
        {
          TiltSensivity.value = PlayerPrefs.GetFloat("slidersens");
          // The slider value is stored as is and doubled into the multiplier, so 0.75 gives 1.5.
          currentCar.gyroTiltMultiplier = TiltSensivity.value * 2;
          NormalCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
          MiniCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
          MonsterTruckCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
        }

        // Saved mode 1 selects buttons, 2 tilt and 3 the steering wheel. With no saved key the
        // steering wheel is chosen and saved as 3, and any other stored number leaves the cars
        // unchanged.
        if (PlayerPrefs.HasKey("steering"))
        {
          if (PlayerPrefs.GetInt("steering") == 1)
          {
            SwitchToButtonControl();
          }
          if (PlayerPrefs.GetInt("steering") == 2)
          {
            SwitchToTiltControl();
          }
          if (PlayerPrefs.GetInt("steering") == 3)
          {
            SwitchToSteeringWheelControl();
          }
        }
        else
        {
          SwitchToSteeringWheelControl();
        }

      }
      else
      {
        NormalCarContol.mobileController = false;
        MonsterTruckCarContol.mobileController = false;
        MiniCarContol.mobileController = false;
        ControlTitle.SetActive(false);
        ControlMenu.SetActive(false);
        foreach (Image im in MobileControlStart)
        {
          im.gameObject.SetActive(false);
        }
        foreach (Image im in MobileControlMenu)
        {
          im.gameObject.SetActive(false);
        }
      }
    }
    // Same control setup as the mobile branch above, forced on any platform.
    if (Development)
    {
      NormalCarContol.mobileController = true;
      MonsterTruckCarContol.mobileController = true;
      MiniCarContol.mobileController = true;

      if (PlayerPrefs.HasKey("slidersens"))
      {
        TiltSensivity.value = PlayerPrefs.GetFloat("slidersens");
        currentCar.gyroTiltMultiplier = TiltSensivity.value * 2;
        NormalCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
        MiniCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
        MonsterTruckCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
      }

      if (PlayerPrefs.HasKey("steering"))
      {
        if (PlayerPrefs.GetInt("steering") == 1)
        {
          SwitchToButtonControl();
        }
        if (PlayerPrefs.GetInt("steering") == 2)
        {
          SwitchToTiltControl();
        }
        if (PlayerPrefs.GetInt("steering") == 3)
        {
          SwitchToSteeringWheelControl();
        }
      }
      else
      {
        SwitchToSteeringWheelControl();
      }
    }

  }

  public void GoToLevelSelection()
  {
    // In the editor the scene loads at once. Elsewhere the target is stored and the load happens
    // in QualatraVideoAdFinished, and only if the ad object is present and reports back.
    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
    {
      Application.LoadLevelAsync(2);
    }
    else
    {
      ToDoAfterVideoAdd = "levelselection";
      if (GameObject.Find("QualatraVideoAds"))
      {
        // If no QualatraVideoAds object exists, nothing loads and the stored action stays pending.
        GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
      }
    }
  }

  /// <summary>
  /// Logs a level start, hides the start screen and hides the ad banner during play.
  /// </summary>
  public void StartGame()
  {
    if (LevelLogger != null)
    {
      LevelLogger.makeLog(ThisLevelID - 2, 1, "s");
    }
    StartUI.SetActive(false);
    // Normal levels wait for the countdown in Update. Race levels start at once after
    // circuitmanager.InitStage, and Update hides the countdown panel shown here on the first
    // started frame.
    if (!racelevel)
    {
      CountdownActive = true;
    }
    else
    {
      circuitmanager.InitStage();
      CountDownUI.SetActive(true);
      LevelStarted = true;
    }

    if (GameObject.Find("QualatraAdsManager") != null)
    {
      GameObject.Find("QualatraAdsManager").GetComponent<QualatraAdsManager>().dontShowBannerNow = true;
    }
  }

  /// <summary>
  /// Loads scene 1 in the editor; elsewhere it stores main and leaves the load to
  /// QualatraVideoAdFinished.
  /// </summary>
  public void GoToMain()
  {
    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
    {
      Application.LoadLevelAsync(1);
    }
    else
    {
      ToDoAfterVideoAdd = "main";
      if (GameObject.Find("QualatraVideoAds"))
      {
        GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
      }
    }
  }

  /// <summary>
  /// Reloads the current scene. The restart log entry is written only outside the editor.
  /// </summary>
  public void RestartGame()
  {

    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
    {
      Application.LoadLevelAsync(ThisLevelID);
    }
    else
    {
      ToDoAfterVideoAdd = "restart";
      if (GameObject.Find("QualatraVideoAds"))
      {
        GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
      }
      if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "r");
    }
  }

  public void LoadNextLevel()
  {
    // Below maxlevel the next scene index loads; otherwise the scene named endscene loads. Outside
    // the editor both go through the ad, stored as next or end.
    if (ThisLevelID < maxlevel)
    {
      if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
      {
        Application.LoadLevelAsync(ThisLevelID + 1);
      }
      else
      {
        ToDoAfterVideoAdd = "next";
        if (GameObject.Find("QualatraVideoAds"))
        {
          GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
        }
      }
    }
    else
    {
      if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
      {
        Application.LoadLevelAsync("endscene");
      }
      else
      {
        ToDoAfterVideoAdd = "end";
        if (GameObject.Find("QualatraVideoAds"))
        {
          GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
        }
      }
    }
  }

  public void QualatraVideoAdFinished(bool videoPlayStatus)
  {
    if (GameObject.Find("QualatraAdsManager") != null)
    {
      GameObject.Find("QualatraAdsManager").GetComponent<QualatraAdsManager>().dontShowBannerNow = true;
    }
    if (ToDoAfterVideoAdd == "end")
    {
      Application.LoadLevelAsync("endscene");
    }
    if (ToDoAfterVideoAdd == "main")
    {
      Application.LoadLevelAsync(1);
    }
    if (ToDoAfterVideoAdd == "next")
    {
      Application.LoadLevelAsync(ThisLevelID + 1);
    }
    if (ToDoAfterVideoAdd == "levelselection")
    {
      Application.LoadLevelAsync(2);
    }
    // A continue reapplies the saved steering on mobile, adds ContinueTimeAddon and restarts the
    // countdown. LevelStarted stays false, so the clock and scoring in Update wait until the
    // countdown ends.
    if (ToDoAfterVideoAdd == "continue")
    {

      if (Application.isMobilePlatform)
      {
        if (PlayerPrefs.GetInt("steering") == 1)
        {
          SwitchToButtonControl();
        }
        if (PlayerPrefs.GetInt("steering") == 2)
        {
          SwitchToTiltControl();
        }
        if (PlayerPrefs.GetInt("steering") == 3)
        {
          SwitchToSteeringWheelControl();
        }
      }

      GameTime += ContinueTimeAddon;
      PlayVideoForContinue = false;
      MenuUI.SetActive(false);
      CurrentCountDown = CountDown;
      CountdownActive = true;
      LevelStarted = false;
    }
    if (ToDoAfterVideoAdd == "restart")
    {
      Application.LoadLevelAsync(ThisLevelID);
    }
  }
  /// <summary>
  /// Selects pad steering for all three cars, repaints both sets of mode buttons and saves mode 1.
  /// </summary>
  public void SwitchToButtonControl()
  {
    StartSterringWheelButton.color = InactiveSteeringColor;
    StartTiltButton.color = InactiveSteeringColor;
    StartPadButton.color = ActiveSteeringColor;
    
    MenuSterringWheelButton.color = InactiveSteeringColor;
    MenuTiltButton.color = InactiveSteeringColor;
    MenuPadButton.color = ActiveSteeringColor;

    if (MenuSterringWheelButton!=null)
    {
      
      MenuSterringWheelButton.color = InactiveSteeringColor;
      MenuTiltButton.color = InactiveSteeringColor;
      MenuPadButton.color = ActiveSteeringColor;
    }

    NormalCarContol.steeringWheelControl = false;
    NormalCarContol.useAccelerometerForSteer = false;
    MonsterTruckCarContol.steeringWheelControl = false;
    MonsterTruckCarContol.useAccelerometerForSteer = false;
    MiniCarContol.steeringWheelControl = false;
    MiniCarContol.useAccelerometerForSteer = false;
    PlayerPrefs.SetInt("steering",1);
    // The time scale is 0 only while paused, so choosing a mode in the pause menu also resumes
    // through ExitPause, which restarts the countdown.
    if (Time.timeScale == 0)
    {
      ExitPause();
    }
  }
  /// <summary>
  /// Selects tilt steering for all three cars, saves mode 2 and sets the tilt multiplier to twice
  /// the slider value, so 0.5 gives 1.
  /// </summary>
  public void SwitchToTiltControl()
  {
    StartSterringWheelButton.color = InactiveSteeringColor;
    StartTiltButton.color = ActiveSteeringColor;
    StartPadButton.color = InactiveSteeringColor;

    MenuSterringWheelButton.color = InactiveSteeringColor;
    MenuTiltButton.color = ActiveSteeringColor;
    MenuPadButton.color = InactiveSteeringColor;
    
    if (MenuSterringWheelButton != null)
    {

      MenuSterringWheelButton.color = InactiveSteeringColor;
      MenuTiltButton.color = ActiveSteeringColor;
      MenuPadButton.color = InactiveSteeringColor;
    }

    NormalCarContol.steeringWheelControl = false;
    NormalCarContol.useAccelerometerForSteer = true;
    MonsterTruckCarContol.steeringWheelControl = false;
    MonsterTruckCarContol.useAccelerometerForSteer = true;
    MiniCarContol.steeringWheelControl = false;
    MiniCarContol.useAccelerometerForSteer = true;
    NormalCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
    MiniCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
    MonsterTruckCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
    PlayerPrefs.SetInt("steering", 2);
    if (Time.timeScale == 0)
    {
      ExitPause();
    }
  }
  /// <summary>
  /// Selects steering-wheel control for all three cars and saves mode 3; like the other two modes,
  /// it resumes a paused game.
  /// </summary>
  public void SwitchToSteeringWheelControl()
  {
    StartSterringWheelButton.color = ActiveSteeringColor;
    StartTiltButton.color = InactiveSteeringColor;
    StartPadButton.color = InactiveSteeringColor;

    MenuSterringWheelButton.color = ActiveSteeringColor;
    MenuTiltButton.color = InactiveSteeringColor;
    MenuPadButton.color = InactiveSteeringColor;

    if (MenuSterringWheelButton != null)
    {

      MenuSterringWheelButton.color = ActiveSteeringColor;
      MenuTiltButton.color = InactiveSteeringColor;
      MenuPadButton.color = InactiveSteeringColor;
    }
    NormalCarContol.steeringWheelControl = true;
    NormalCarContol.useAccelerometerForSteer = false;
    MonsterTruckCarContol.steeringWheelControl = true;
    MonsterTruckCarContol.useAccelerometerForSteer = false;
    MiniCarContol.steeringWheelControl = true;
    MiniCarContol.useAccelerometerForSteer = false;
    PlayerPrefs.SetInt("steering", 3);
    if (Time.timeScale == 0)
    {
      ExitPause();
    }
  }

  /// <summary>
  /// Toggles the upside-down camera. Turning it on picks RandomSide 0 or 1 and starts the
  /// SwitchGravityTime timer. Turning it off early leaves that timer running, and when it expires
  /// Update clears the flag again.
  /// </summary>
  public void DoCamFlip()
  {
    if (CamControl.UpSideDownGravity)
    {
      CamControl.UpSideDownGravity = false;

    }
    else
    {
      CamControl.RandomSide = UnityEngine.Random.Range(0, 2);
      CamControl.UpSideDownGravity = true;
      SwitchGravityTime = SwitchGravityActiveTime;
      GravitySwitched = true;
    }
  }

  /// <summary>
  /// Swaps the active vehicle for another while keeping its motion. Exactly six from-to pairs are
  /// handled; a request for the current type or an unknown type only reapplies steering. Each
  /// branch places the new car at the spawn point for that pair, disables the old car, and copies
  /// velocity, angular velocity, gear, speed and steer angle. It then points the camera, currentCar
  /// and the skid width at the new car.
  /// </summary>
  public void SwitchCar(string type)
  {
    if (type == "monstertruck" && CurrentType == "normal")
    {
      // The switch effect spawns where the old car stands and is then retargeted to follow the new
      // car.
      GameObject switcheffect = Instantiate(SwitchEffect, NormalStuntCar.transform.position, NormalStuntCar.transform.rotation) as GameObject;

      MonsterTruck.transform.position = MonsterTruckSpawnPoint.position;
      MonsterTruck.transform.rotation = MonsterTruckSpawnPoint.rotation;
      NormalCarContol.canControl = false;
      NormalStuntCar.SetActive(false);
      MonsterTruck.SetActive(true);

      switcheffect.gameObject.GetComponent<FollowTarget>().target = MonsterTruck.transform;
      MonsterTruck.GetComponent<Rigidbody>().velocity = NormalStuntCar.GetComponent<Rigidbody>().velocity;
      MonsterTruck.GetComponent<Rigidbody>().angularVelocity = NormalStuntCar.GetComponent<Rigidbody>().angularVelocity;
      MonsterTruckCarContol.currentGear = NormalCarContol.currentGear;
      MonsterTruckCarContol.speed = NormalCarContol.speed;
      MonsterTruckCarContol.steerAngle = NormalCarContol.steerAngle;
      MonsterTruckCarContol.canControl = true;
      CamControl.playerCar = MonsterTruck.transform;
      currentCar = MonsterTruckCarContol;
      // Skid mark width matches the vehicle: 0.8 for the truck, 0.3 for the mini and 0.35 for the
      // normal car.
      SkidMarkControl.markWidth = 0.8f;
      CurrentType = "monstertruck";
    }
    else if (type == "monstertruck" && CurrentType == "mini")
    {
      GameObject switcheffect = Instantiate(SwitchEffect, Mini.transform.position, Mini.transform.rotation) as GameObject;
      MonsterTruck.transform.position = MiniTruckSpawnPoint.position;
      MonsterTruck.transform.rotation = MiniTruckSpawnPoint.rotation;
      MiniCarContol.canControl = false;
      Mini.SetActive(false);
      MonsterTruck.SetActive(true);
      switcheffect.gameObject.GetComponent<FollowTarget>().target = MonsterTruck.transform;
      MonsterTruck.GetComponent<Rigidbody>().velocity = Mini.GetComponent<Rigidbody>().velocity;
      MonsterTruck.GetComponent<Rigidbody>().angularVelocity = Mini.GetComponent<Rigidbody>().angularVelocity;
      MonsterTruckCarContol.currentGear = MiniCarContol.currentGear;
      MonsterTruckCarContol.speed = MiniCarContol.speed;
      MonsterTruckCarContol.steerAngle = MiniCarContol.steerAngle;
      MonsterTruckCarContol.canControl = true;
      CamControl.playerCar = MonsterTruck.transform;
      currentCar = MonsterTruckCarContol;
      SkidMarkControl.markWidth = 0.8f;
      CurrentType = "monstertruck";
    }
    else if (type == "mini" && CurrentType == "normal")
    {
      GameObject switcheffect = Instantiate(SwitchEffect, NormalStuntCar.transform.position, NormalStuntCar.transform.rotation) as GameObject;
      Mini.transform.position = MiniSpawnPoint.position;
      Mini.transform.rotation = MiniSpawnPoint.rotation;
      NormalCarContol.canControl = false;
      NormalStuntCar.SetActive(false);
      Mini.SetActive(true);
      switcheffect.gameObject.GetComponent<FollowTarget>().target = Mini.transform;
      Mini.GetComponent<Rigidbody>().velocity = NormalStuntCar.GetComponent<Rigidbody>().velocity;
      Mini.GetComponent<Rigidbody>().angularVelocity = NormalStuntCar.GetComponent<Rigidbody>().angularVelocity;
      MiniCarContol.currentGear = NormalCarContol.currentGear;
      MiniCarContol.speed = NormalCarContol.speed;
      MiniCarContol.steerAngle = NormalCarContol.steerAngle;
      MiniCarContol.canControl = true;
      CamControl.playerCar = Mini.transform;
      currentCar = MiniCarContol;
      SkidMarkControl.markWidth = 0.3f;
      CurrentType = "mini";
    }
    else if (type == "mini" && CurrentType == "monstertruck")
    {
      GameObject switcheffect = Instantiate(SwitchEffect, MonsterTruck.transform.position, MonsterTruck.transform.rotation) as GameObject;
      Mini.transform.position = TruckMiniSpawnPoint.position;
      Mini.transform.rotation = TruckMiniSpawnPoint.rotation;
      MonsterTruckCarContol.canControl = false;
      MonsterTruck.SetActive(false);
      Mini.SetActive(true);
      switcheffect.gameObject.GetComponent<FollowTarget>().target = Mini.transform;
      Mini.GetComponent<Rigidbody>().velocity = MonsterTruck.GetComponent<Rigidbody>().velocity;
      Mini.GetComponent<Rigidbody>().angularVelocity = MonsterTruck.GetComponent<Rigidbody>().angularVelocity;
      MiniCarContol.currentGear = MonsterTruckCarContol.currentGear;
      MiniCarContol.speed = MonsterTruckCarContol.speed;
      MiniCarContol.steerAngle = MonsterTruckCarContol.steerAngle;
      MiniCarContol.canControl = true;
      CamControl.playerCar = Mini.transform;
      currentCar = MiniCarContol;
      SkidMarkControl.markWidth = 0.3f;
      CurrentType = "mini";
    }
    else if (type == "normal" && CurrentType == "monstertruck")
    {
      GameObject switcheffect = Instantiate(SwitchEffect, MonsterTruck.transform.position, MonsterTruck.transform.rotation) as GameObject;
      NormalStuntCar.transform.position = TruckNormalSpawnPoint.position;
      NormalStuntCar.transform.rotation = TruckNormalSpawnPoint.rotation;
      MonsterTruckCarContol.canControl = false;
      MonsterTruck.SetActive(false);
      NormalStuntCar.SetActive(true);
      switcheffect.gameObject.GetComponent<FollowTarget>().target = NormalStuntCar.transform;
      NormalStuntCar.GetComponent<Rigidbody>().velocity = MonsterTruck.GetComponent<Rigidbody>().velocity;
      NormalStuntCar.GetComponent<Rigidbody>().angularVelocity = MonsterTruck.GetComponent<Rigidbody>().angularVelocity;
      NormalCarContol.currentGear = MonsterTruckCarContol.currentGear;
      NormalCarContol.speed = MonsterTruckCarContol.speed;
      NormalCarContol.steerAngle = MonsterTruckCarContol.steerAngle;
      NormalCarContol.canControl = true;
      CamControl.playerCar = NormalStuntCar.transform;
      currentCar = NormalCarContol;
      SkidMarkControl.markWidth = 0.35f;
      CurrentType = "normal";
    }
    else if (type == "normal" && CurrentType == "mini")
    {
      GameObject switcheffect = Instantiate(SwitchEffect, Mini.transform.position, Mini.transform.rotation) as GameObject;
      NormalStuntCar.transform.position = MiniNormalSpawnPoint.position;
      NormalStuntCar.transform.rotation = MiniNormalSpawnPoint.rotation;
      MiniCarContol.canControl = false;
      Mini.SetActive(false);
      NormalStuntCar.SetActive(true);
      switcheffect.gameObject.GetComponent<FollowTarget>().target = NormalStuntCar.transform;
      NormalStuntCar.GetComponent<Rigidbody>().velocity = Mini.GetComponent<Rigidbody>().velocity;
      NormalStuntCar.GetComponent<Rigidbody>().angularVelocity = Mini.GetComponent<Rigidbody>().angularVelocity;
      NormalCarContol.currentGear = MiniCarContol.currentGear;
      NormalCarContol.speed = MiniCarContol.speed;
      NormalCarContol.steerAngle = MiniCarContol.steerAngle;
      NormalCarContol.canControl = true;
      CamControl.playerCar = NormalStuntCar.transform;
      currentCar = NormalCarContol;
      SkidMarkControl.markWidth = 0.35f;
      CurrentType = "normal";
    }
    // Re-runs the saved steering selection on mobile, which sets all three controllers and
    // repaints the mode buttons.
    if (Application.isMobilePlatform)
    {

    
      if (PlayerPrefs.GetInt("steering") == 1)
      {
        SwitchToButtonControl();
      }
      if (PlayerPrefs.GetInt("steering") == 2)
      {
        SwitchToTiltControl();
      }
      if (PlayerPrefs.GetInt("steering") == 3)
      {
        SwitchToSteeringWheelControl();
      }
    }
  }

  // Update is called once per frame
  void Update()
  {
    // While the offer is open, oncontinuewait counts down and the offer closes at zero. The label
    // truncates, so 2.7 seconds shows "Continue: 2". oncontinuewait is set only in Start and is
    // not refilled later.
    if (ContinueActive)
    {
      ContinueTime.gameObject.SetActive(true);
      ContinueButton.SetActive(true);
      if (oncontinuewait > 0)
      {
        oncontinuewait -= Time.deltaTime;
      }
      else
      {
        ContinueActive = false;
      }
      ContinueTime.text = "Continue: " + ((int)oncontinuewait).ToString();
    }
    else
    {
      ContinueTime.gameObject.SetActive(false);
      ContinueTime.text = string.Empty;
      ContinueButton.SetActive(false);
    }

    // The countdown uses unscaled time because after a pause the time scale is still 0 here. It
    // returns to 1 only once LevelStarted is true.
    if (CountdownActive && !LevelStarted)
    {
      CountDownUI.SetActive(true);
      if (CurrentCountDown > 0)
      {
        CurrentCountDown -= Time.unscaledDeltaTime;
       
      }
      else
      {
        // Once the time left reaches zero, the game UI appears and the level starts. The rest of
        // this frame still shows GO below, and the next frame clears the text.
        StartUI.SetActive(false);
        GameUI.SetActive(true);
        MenuUI.SetActive(false);
        LevelCompletUI.SetActive(false);
        LevelStarted = true;
        CountdownActive = false;
      }

      // With CountDown at 3, values from 3.0 down to 2.0 show "3", values below 2 show "2", values
      // below 1 show "GO" and unlock the current car.
      if (CurrentCountDown >= 1)
      {
        CountdownText.text = ((int)CurrentCountDown).ToString();
        // Each number plays only when the previous one is the current clip, so each plays once per
        // countdown. The three starts whenever it is not the current clip yet.
        if ((int)CurrentCountDown == 3 && SpeakerVoice.clip != drei)
        {
          SpeakerVoice.clip = drei;
          SpeakerVoice.Play();
        }
        if ((int)CurrentCountDown == 2 && SpeakerVoice.clip == drei)
        {
          SpeakerVoice.clip = zwei;
          SpeakerVoice.Play();
        }
        if ((int)CurrentCountDown == 1 && SpeakerVoice.clip == zwei)
        {
          SpeakerVoice.clip = eins;
          SpeakerVoice.Play();
        }
      }
      else
      {
        // The GO clip plays only right after the one clip, so it sounds once per countdown.
        if (SpeakerVoice.clip == eins)
        {
          SpeakerVoice.clip = los;
          SpeakerVoice.Play();
        }
        CountdownText.text = "GO";
        currentCar.canControl = true;
      }
      
    }
    else
    {
      CountdownText.text = string.Empty;
    }

    if (LevelStarted)
    {

      // The combo window drains only while no stunt is in progress. Each stunt that ends inside
      // the window raises ComboMultiplier by one; when the window runs out it falls back to 1.
      if (waitingcombo && !hasDriftet && !wasInAir && !HasHighSpeed)
      {
        // With ComboWaitTime at 3: land a jump (multiplier 1), end a drift two seconds later
        // (multiplier 2), then wait three quiet seconds and the multiplier returns to 1.
        if (combotimepast > 0)
        {
          combotimepast -= Time.deltaTime;
        }
        else
        {
          ComboMultiplier = 1;
          waitingcombo = false;
        }
      }
      // Restores normal time every running frame. After ExitPause's countdown, this is what undoes
      // PauseGame's zero.
      Time.timeScale = 1;
      CountDownUI.SetActive(false);
      TireCount.text = CollectedTires.ToString();

      // Counts down the camera flip and turns it off when the time is used up.
      if (GravitySwitched)
      {
        if (SwitchGravityTime > 0)
        {
          SwitchGravityTime -= Time.deltaTime;
        }
        else
        {
          SwitchGravityTime = 0;
          CamControl.UpSideDownGravity = false;
          GravitySwitched = false;
        }
      }

      // Counts as airborne only with all four wheels off the ground and no reset in progress. The
      // rotation counter is reinitialised on the current car every airborne frame.
      if (!currentCar.RearLeftWheelCollider.isGrounded && !currentCar.RearRightWheelCollider.isGrounded && !currentCar.FrontLeftWheelCollider.isGrounded && !currentCar.FrontRightWheelCollider.isGrounded
        && !currentCar.resetcar)
      {
        AirTime += Time.deltaTime;
        AirtimeFeedBack.text = AirTime.ToString("F2") + " " + "sec. Air";
        rotaionCounter.obj = currentCar.transform;
        rotaionCounter.Init();
        AirMultiplier = 0;
        wasInAir = true;
      }
      else
      {
        // Landing needs all four wheels down, so touching down on two wheels keeps wasInAir set
        // and AirTime frozen until the others touch.
        if (wasInAir && currentCar.RearLeftWheelCollider.isGrounded && currentCar.RearRightWheelCollider.isGrounded && currentCar.FrontLeftWheelCollider.isGrounded && currentCar.FrontRightWheelCollider.isGrounded
          && !currentCar.resetcar)
        {
          // Same combo step as for speed and drift endings: an open window raises the multiplier
          // by one and refills the window, otherwise a new window opens at 1.
          if (waitingcombo)
          {
            combotimepast = ComboWaitTime;
            ComboMultiplier = ComboMultiplier + 1;
          }
          else
          {
            combotimepast = ComboWaitTime;
            waitingcombo = true;
            ComboMultiplier = 1;
          }

          TotalAirTime += AirTime;
          // The cast applies before the multiply, so 2.9 seconds at 10 points per second gives 2 *
          // 10 = 20. A result of 0 or 1 adds no points, but the time still counts toward
          // TotalAirTime.
          int addPoints = (int)AirTime * AirTimePoints;
          if (addPoints > 1)
          {
            SpawnPoints("air", addPoints,ComboMultiplier);
          }
          AirTime = 0;
          AirtimeFeedBack.text = string.Empty;
          wasInAir = false;
        }
      }
      // A high-speed stretch grows while speed is strictly above the minimum.
      if (currentCar.speed > MinimumSpeedForPoints)
      {
        HighSpeedTime += Time.deltaTime;
        SpeedTimeFeedBack.text = HighSpeedTime.ToString("F2") + " " + "sec. Speed";
        HasHighSpeed = true;
      }
      else
      {
        // A speed exactly equal to MinimumSpeedForPoints neither extends nor ends the stretch.
        if (HasHighSpeed && currentCar.speed < MinimumSpeedForPoints)
        {
          if (waitingcombo)
          {
            combotimepast = ComboWaitTime;
            ComboMultiplier = ComboMultiplier + 1;
          }
          else
          {
            combotimepast = ComboWaitTime;
            waitingcombo = true;
            ComboMultiplier = 1;
          }
          TotalHighSpeedTime += HighSpeedTime;
          // Same truncation as air time: 4.5 seconds at 5 points per second gives 20.
          int addPoints = (int)HighSpeedTime * SpeedTimePoints;
          if (addPoints > 1)
          {
            SpawnPoints("speed", addPoints, ComboMultiplier);
          }
          SpeedTimeFeedBack.text = string.Empty;
          HighSpeedTime = 0;
          HasHighSpeed = false;
        }
      }
      // Drift state comes from the skid mark manager, not from the car controller.
      if (SkidMarkControl.isDrifting)
      {
        DriftTime += Time.deltaTime;
        DrifTimeFeedBack.text = DriftTime.ToString("F2") + " " + "sec. Drift";
        hasDriftet = true;
      }
      else
      {
        if (hasDriftet && !SkidMarkControl.isDrifting)
        {
          if (waitingcombo)
          {
            combotimepast = ComboWaitTime;
            ComboMultiplier = ComboMultiplier + 1;
          }
          else
          {
            combotimepast = ComboWaitTime;
            waitingcombo = true;
            ComboMultiplier = 1;
          }
          
          TotalDriftTime += DriftTime;
          // Same truncation as air time: under a second of drift gives 0 and shows nothing.
          int addPoints = (int)DriftTime * DriftTimePoints;
          if (addPoints > 1)
          {
            SpawnPoints("drift", addPoints, ComboMultiplier);
          }
          DriftTime = 0;
          DrifTimeFeedBack.text = string.Empty;
          hasDriftet = false;
        }
      }
      // The bar stays white above 10 seconds and turns red at 10 or below; its fill is GameTime
      // over 100.
      if (GameTime > 0)
      {
        if (GameTime > 10)
        {
          TimeFeedBack.color = Color.white;
        }
        else
        {
          TimeFeedBack.color = Color.red;
        }
        GameTime -= Time.deltaTime;
        TimeFeedBack.fillAmount = GameTime / 100;
      }
      else
      {
        // At zero, a score below the bronze line ends the run as out of time; otherwise the level
        // completes. Both paths clear LevelStarted, so this runs once.
        GameTime = 0;
        if (Points < BronzeMustHave)
        {
          GameOver("time");
        }
        else
        {
          if (LevelStarted)
          {
            LevelCompletet();
          }
        }
      }
      // Points is a float and is shown truncated.
      PointsFeedBack.text = ((int)Points).ToString() + " " + "Points";
    }

  }

  /// <summary>
  /// Adds points times multiplier to Points, plays the next shuffled voice and shows a floating
  /// label above the current car. It does nothing unless the level has started. For example, 20
  /// drift points at multiplier 3 add 60, and the label reads "+ 20 Drift Points x3".
  /// </summary>
  public void SpawnPoints(string type, int points, int multiplier)
  {
    if (LevelStarted)
    {
      //play vooice
      if (LastRandomVoice < maxNumbers-1)
      {
        LastRandomVoice = LastRandomVoice + 1;
      }
      else
      {
        uniqueNumbers = new List<int>();
        finishedList = new List<int>();
        CreateRandomVoiceArray();
        LastRandomVoice = 0;
      }
      SpeakerVoice.clip = SpeakerVoices[finishedList[LastRandomVoice]];
      SpeakerVoice.Play();
      Points = Points + points * multiplier;
      // Removes one earlier label found by its clone name, so the new label takes the place of the
      // last one.
      if (GameObject.Find("TextFeedBack(Clone)") != null)
      {
        Destroy(GameObject.Find("TextFeedBack(Clone)"));
      }
      GameObject pointsfeedback = Instantiate(PointFeedBack, currentCar.gameObject.transform.position, currentCar.gameObject.transform.rotation) as GameObject;
      pointsfeedback.GetComponent<FollowTarget>().offset = new Vector3(0, 0.4f, 0);
      pointsfeedback.GetComponent<FollowTarget>().target = currentCar.transform;

      // Whether the x suffix appears depends on the ComboMultiplier field, while the number shown
      // comes from the multiplier argument; Update passes ComboMultiplier, so the two agree there.
      // Ball, wheel and flip labels never show a multiplier, though their points are still
      // multiplied.
      if (type == "drift")
      {
        if (ComboMultiplier == 1)
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = DriftTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nDrift Points";

        }
        else
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = DriftTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nDrift Points x" + multiplier.ToString();

        }
      }
      if (type == "speed")
      {
        if (ComboMultiplier == 1)
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = SpeedTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nSpeed Points";
        }
        else
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = SpeedTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nSpeed Points x" + multiplier.ToString();
        }
      }
      if (type == "air")
      {
        if (ComboMultiplier == 1)
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = AirTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nAir Points";
        }
        else
        {
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = AirTimeColor;
          pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nAir Points x" + multiplier.ToString();
        }
      }
      if (type == "ball")
      {
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = Color.white;
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nSoccer Fun";
      }
      if (type == "wheel")
      {
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = Color.grey;
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nWheel Pickup";
      }
      if (type == "flip")
      {
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.color = FlipColor;
        pointsfeedback.GetComponent<StuntTextFeedBack>().text.text = "+ " + points.ToString() + "\nFlip Bonus";
      }
    }
  }
  public void GameOver(string type)
  {
    // Runs only while the level is started and clears that flag first, so repeated calls do
    // nothing. The first time-out offers a continue with YouLose0. A time-out after a continue is
    // final with YouLose1, and any other type is final with YouLose2.
    if (LevelStarted)
    {
      LevelStarted = false;
      GameUI.SetActive(false);
      GameOverUI.SetActive(true);
      // Looked up after GameOverUI is turned on, because GameObject.Find only returns active
      // objects.
      GameText = GameObject.Find("GameText").GetComponent<Text>();
      GameText.font = GameFont;
      currentCar.speed = 0;
      currentCar.canControl = false;
      if (type == "time")
      {
        if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "t");
        if (UsedContinues < 1)
        {
          GameFeedBack = "OUT OF TIME";
          GameObject.Find("ContinueHolder").SetActive(true);
          ContinueActive = true;
          SpeakerVoice.clip = YouLose0;
          SpeakerVoice.Play();
        }
        else
        {
          GameObject.Find("ContinueHolder").SetActive(false);
          GameFeedBack = "GAME OVER";
          SpeakerVoice.clip = YouLose1;
          SpeakerVoice.Play();
        }
      }
      else
      {
        SpeakerVoice.clip = YouLose2;
        SpeakerVoice.Play();
        GameObject.Find("ContinueHolder").SetActive(false);
        GameFeedBack = "GAME OVER";
        if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "g");
      }
      GameText.text = GameFeedBack;
    }
  }

  public void Continue()
  {

    // Closes the game-over panel. In the editor it adds time and restarts the countdown at once;
    // on a device it waits for the ad.
    GameOverUI.SetActive(false);
    if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
    {
      GameTime += ContinueTimeAddon;
      MenuUI.SetActive(false);
      CurrentCountDown = CountDown;
      CountdownActive = true;
      LevelStarted = false;
    }
    else
    {
      // On a device, the time bonus and restart wait for QualatraVideoAdFinished; nothing resumes
      // until the ad object reports back.
      ToDoAfterVideoAdd = "continue";
      PlayVideoForContinue = true;
      if (GameObject.Find("QualatraVideoAds"))
      {
        GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
      }
    }
    // The continue is counted as used even before the ad finishes, so the next time-out is final.
    UsedContinues = 1;
    ContinueActive = false;
    if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "c");
  }

  /// <summary>
  /// Raises score by one per step for up to count steps, stopping the increments once score reaches
  /// Points.
  /// </summary>
  private IEnumerator Counter(int count)
  {
    for (int i = 0; i < count; i++)
    {
      if (score < Points)
      {
        score++;
      }

      yield return new WaitForSeconds(1 / count);
    }
  }


  public void LevelCompletet()
  {
    // Shows the run totals, awards the trophy, saves the star count, unlocks the next level, stops
    // the car and plays the win clip.
    LevelStarted = false;
    TotalPoints.text = "Total: " + ((int)Points).ToString() + " Points";
    TotalWheels.text = CollectedTires.ToString();
    TotalAir.text = (TotalAirTime).ToString("F2") + "sec. in Air";
    TotalDrift.text = (TotalDriftTime).ToString("F2") + "sec. Drift";
    TotalSpeed.text = (TotalHighSpeedTime).ToString("F2") +"sec. Speed";

    // Tiers: a score below SilverMustHave is bronze, one below GoldMustHave is silver, anything
    // else is gold. A score exactly on a line earns that line's trophy.
    if (Points < SilverMustHave)
    {
      PlayerPrefs.SetString("stars" + ThisLevelID.ToString(), "1");
      BroncePokal.SetActive(true);
      SilverPokal.SetActive(false);
      GoldPokal.SetActive(false);
      if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "1");
    }
    else if (Points < GoldMustHave)
    {
      PlayerPrefs.SetString("stars" + ThisLevelID.ToString(), "2");
      BroncePokal.SetActive(false);
      SilverPokal.SetActive(true);
      GoldPokal.SetActive(false);
      if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "2");
    }
    else
    {
      PlayerPrefs.SetString("stars" + ThisLevelID.ToString(), "3");
      BroncePokal.SetActive(false);
      SilverPokal.SetActive(false);
      GoldPokal.SetActive(true);
      if (LevelLogger != null) LevelLogger.makeLog(ThisLevelID - 2, 1, "3");
    }

    GameOverUI.SetActive(false);
    LevelCompletUI.SetActive(true);
    // Unlocks the next scene through an integer key named by its index: completing scene 5 writes
    // key "6" as 1. Stars are stored as a string under "stars" followed by the scene index.
    if (ThisLevelID < maxlevel)
    {
      string levelid = (ThisLevelID + 1).ToString();
      PlayerPrefs.SetInt(levelid, 1);
    }
    currentCar.speed = 0;
    currentCar.canControl = false;
    SpeakerVoice.clip = YouWin;
    SpeakerVoice.Play();
  }

  /// <summary>
  /// A zero time scale freezes every deltaTime timer: the clock, the combo window, the gravity flip
  /// and the continue offer. Clearing LevelStarted also stops Update's scoring.
  /// </summary>
  public void PauseGame()
  {
    MenuUI.SetActive(true);
    AmbientAudio.Pause();
    currentCar.canControl = false;
    Time.timeScale = 0;
    LevelStarted = false;
    GameUI.SetActive(false);


    // Mobile steering options are shown on mobile platforms or in Development, and hidden
    // otherwise.
    if (!Development)
    {
      if (Application.isMobilePlatform)
      {
        ControlTitle.SetActive(true);
        ControlMenu.SetActive(true);
        foreach (Image im in MobileControlStart)
        {
          im.gameObject.SetActive(true);
        }
        foreach (Image im in MobileControlMenu)
        {
          im.gameObject.SetActive(true);
        }
      }
      else
      {
        ControlTitle.SetActive(false);
        ControlMenu.SetActive(false);
        foreach (Image im in MobileControlStart)
        {
          im.gameObject.SetActive(false);
        }
        foreach (Image im in MobileControlMenu)
        {
          im.gameObject.SetActive(false);
        }
      }
    }
    else
    {
      ControlTitle.SetActive(true);
      ControlMenu.SetActive(true);
      foreach (Image im in MobileControlStart)
      {
        im.gameObject.SetActive(true);
      }
      foreach (Image im in MobileControlMenu)
      {
        im.gameObject.SetActive(true);
      }
    }
   
    
    
    // Repaints the menu buttons from the saved mode. With no saved key GetInt returns 0, so none
    // are repainted.
    if(PlayerPrefs.GetInt("steering") == 1 && MenuSterringWheelButton != null)
    {
      MenuSterringWheelButton.color = InactiveSteeringColor;
      MenuTiltButton.color = InactiveSteeringColor;
      MenuPadButton.color = ActiveSteeringColor;
    }
    if (PlayerPrefs.GetInt("steering") == 2 && MenuSterringWheelButton != null)
    {
      MenuSterringWheelButton.color = InactiveSteeringColor;
      MenuTiltButton.color = ActiveSteeringColor;
      MenuPadButton.color = InactiveSteeringColor;
    }
    if (PlayerPrefs.GetInt("steering") == 3 && MenuSterringWheelButton != null)
    {
      MenuSterringWheelButton.color = ActiveSteeringColor;
      MenuTiltButton.color = InactiveSteeringColor;
      MenuPadButton.color = InactiveSteeringColor;
    }
  }

  public void ExitPause()
  {

    // On mobile, saves the slider and applies twice its value as the tilt multiplier to every car.
    if (Application.isMobilePlatform)
    {
      PlayerPrefs.SetFloat("slidersens", TiltSensivity.value);
      currentCar.gyroTiltMultiplier = TiltSensivity.value * 2;
      NormalCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
      MiniCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
      MonsterTruckCarContol.gyroTiltMultiplier = TiltSensivity.value * 2;
    }
  
  // Resumes through the countdown rather than at once. The time scale stays 0 until the countdown
  // ends and Update's started branch sets it back to 1.
  AmbientAudio.Play();
    MenuUI.SetActive(false);
    CurrentCountDown = CountDown;
    CountdownActive = true;
    LevelStarted = false;
  }
}
