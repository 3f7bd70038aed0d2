/*
 * Central in-scene controller, reachable through the static instance set in Awake, that other
 * scripts call to pause, fail, complete and restart a level, to switch between the main orbit
 * camera and the inner cameras, and to show the chosen train model. Camera methods share the
 * statics MycamFar and currentCam. MycamFar picks which entry of CameraInner and forCamra is used.
 * currentCam indexes camPositions for the pose copied onto that forCamra object. Pause and end
 * screens freeze play by setting Time.timeScale to 0, which Awake sets back to 1 on every scene
 * load. Level progress is kept in PlayerPrefs keys that the level selection screen reads.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    public GameObject prePostStationAnimationScene;

    public GameObject gamePlayUI;
    public GameObject db_blue;
    public GameObject db_brown;
    public GameObject db_steam;
    public GameObject db_defaultSteam;
    public GameObject hands;
    public GameObject CameraMain;
    public GameObject[] CameraInner;
    public GameObject CameraPassengerPick;
    public GameObject CameraPassengerDrop;

    public GameObject destinationPassengers;

    public GameObject CanvasMain;

    public GameObject filler1;
    public GameObject filler2;
    public GameObject filler3;
    public GameObject filler4;
    public GameObject OilfillingBar;

    public GameObject taptoContinueBtn;
    public GameObject fillerBtn;


    public PassengerPickHandler PPH;

    public static int MyFarCam;
    public Animator fillBtn;
    public GameObject[] forCamra;
    public GameObject forRaceHelp;
    public GameObject forBrakeHelp;
    public Transform[] camPositions;
    /// <summary>
    /// Set by the camera methods to 0 left, 1 rear, 2 right, 3 front, 4 inner and 5 near rear;
    /// every view except rear also reads camPositions at that index, so camPositions needs six
    /// entries.
    /// </summary>
    public static int currentCam = 4;
    public static GameManager instance { get; set; }
    public GameObject pauseMenu;
    public GameObject levelFailedMenu;
    public GameObject levelCompleteMenu;
    public GameObject crashedScreen;
    public SoundController soundController;
    public GameObject[] CamButtons;

    /// <summary>
    /// Static index that every camera method uses to choose the CameraInner and forCamra entry; it
    /// defaults to 0 and nothing in this class changes it.
    /// </summary>
    public static int MycamFar;
    private bool isHornPlaying;
    public GameObject LoadingScreen;

    /// <summary>
    /// Records whether Horn or HornStop ran last; this class only writes it.
    /// </summary>
    public bool IsHornPlaying
    {
        get { return isHornPlaying; }
        set { isHornPlaying = value; }
    }

    /// <summary>
    /// Registers the singleton before other scripts' Start can read it. It also undoes a timeScale
    /// of 0 left by the pause or failure screens, because the static scale survives restartGame and
    /// other scene loads.
    /// </summary>
    void Awake()
    {
        instance = this;

        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        levelFailedMenu.SetActive(false);
        crashedScreen.SetActive(false);
        levelCompleteMenu.SetActive(false);
        // Play starts on the inner camera chosen by MycamFar.
        CameraInner[MycamFar].SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        LoadingScreen.SetActive(false);
        // Writes 0 only when the key is missing, so later launches keep whatever value is already
        // stored.
        if (!PlayerPrefs.HasKey("1stLogin"))

        {
            PlayerPrefs.SetInt("1stLogin", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void TogglePrePostStationAnimationScene(bool check)
    {
        prePostStationAnimationScene.SetActive(check);
    }

    public void CloseHelp()
    {
    }

    public void closeRaceBTN()
    {
        // The race help is hidden only on the first level (SelectedLevel 0); on any other level
        // this method does nothing.
        int levelForHelp = PlayerPrefs.GetInt("SelectedLevel");
        if (levelForHelp == 0)
        {
            forRaceHelp.SetActive(false);


            // Moves the brake help flag from 0, which GameplayController.initRoutes writes on
            // level 0, to 7; any other stored value is left alone.
            if (PlayerPrefs.GetInt("ForBrakeBTN") == 0)
            {
                PlayerPrefs.SetInt("ForBrakeBTN", 7);
            }
        }
    }

    public void closeBrakeBTN()
    {
        forBrakeHelp.SetActive(false);
    }

    public void ToggleGamePlayUI(bool check)
    {
        gamePlayUI.SetActive(check);
    }

    public void innerCamNow()
    {
        CameraMain.SetActive(false);
        CameraInner[MycamFar].SetActive(true);
    }

    /// <summary>
    /// Toggles views. From the inner camera it goes to RearCam. From any main-camera view it
    /// returns to the inner camera through innerCamNow, which leaves the train models and camera
    /// pose untouched.
    /// </summary>
    public void changeCameraNow()
    {
        if (CameraInner[MycamFar].activeSelf)
        {
            RearCam();
        }
        else
        {
            innerCamNow();
        }
    }

    /// <summary>
    /// Shows exactly one of the four train models, chosen by SelectionManager.SELECTED_TRAIN: 0
    /// brown, 1 blue, 2 steam, 3 default steam. Any other value leaves the models as they are.
    /// </summary>
    public void ChangeTrain()
    {
        Debug.Log("Changing Train");
        if (SelectionManager.SELECTED_TRAIN == 0)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(true);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(false);
        }

        if (SelectionManager.SELECTED_TRAIN == 1)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(false);
            db_blue.SetActive(true);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(false);
        }

        if (SelectionManager.SELECTED_TRAIN == 2)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(false);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(false);
            db_steam.SetActive(true);
        }

        if (SelectionManager.SELECTED_TRAIN == 3)
        {
            Debug.Log("TrainChange");
            db_brown.SetActive(false);
            db_blue.SetActive(false);
            db_defaultSteam.SetActive(true);
            db_steam.SetActive(false);
        }
    }

    public void pauseGame()
    {
        AdInitializer.ShowGamePausedAdd();
        pauseMenu.SetActive(true);

        // Freezes physics, animation and scaled-time timers such as Invoke until resumeGame, or a
        // scene load through Awake, sets the scale back to 1.
        Time.timeScale = 0;
    }

    public void resumeGame()
    {
        soundController.BtnAudioSource.Play();
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
    }

    public void restartGame()
    {
        LoadingScreen.SetActive(true);
        // Reloads the current scene; timeScale is not reset here because Awake does that in the
        // reloaded scene.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void levelFailed()
    {
        levelFailedMenu.SetActive(true);
        crashedScreen.SetActive(false);
        AdInitializer.ShowGameFaillScreenAdd();
        Time.timeScale = 0;
    }

    /// <summary>
    /// Switches to the front view and shows the crash screen. After 4 seconds of scaled time,
    /// levelFailed replaces it with the failed menu; a pause in the meantime delays that call.
    /// </summary>
    public void Crashed()
    {
        FrontCam();
        crashedScreen.SetActive(true);

        Invoke("levelFailed", 4f);
    }

    public void levelComplete()
    {
        levelCompleteMenu.SetActive(true);

        Time.timeScale = 0;
    }

    public void Horn()
    {
        soundController.BtnAudioSource.Play();
        IsHornPlaying = true;
    }

    public void HornStop()
    {
        soundController.BtnAudioSource.Stop();
        IsHornPlaying = false;
    }

    /// <summary>
    /// Hides all four train models and turns off orbit dragging and pinch zoom on the main camera.
    /// The front, near rear, left and right views call it as their last step; RearCam turns the two
    /// controls back on after calling it.
    /// </summary>
    public void changeCamra()
    {
        db_brown.SetActive(false);
        db_blue.SetActive(false);
        db_defaultSteam.SetActive(false);
        db_steam.SetActive(false);

        CameraMain.GetComponent<DragMouseOrbit>().enabled = false;
        CameraMain.GetComponent<PinchZoom>().enabled = false;
    }


    public void PassengerDropCamNow()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(false);

        destinationPassengers.SetActive(true);
    }

    /// <summary>
    /// Unlike innerCamNow, this also moves forCamra to camPositions[4] and disables the orbit
    /// controls.
    /// </summary>
    public void innerCam()
    {
        CameraInner[MycamFar].SetActive(true);
        CameraMain.SetActive(false);
        currentCam = 4;
        forCamra[MycamFar].transform.position = camPositions[currentCam].position;
        forCamra[MycamFar].transform.rotation = camPositions[currentCam].rotation;

        CameraMain.GetComponent<DragMouseOrbit>().enabled = false;
        CameraMain.GetComponent<PinchZoom>().enabled = false;
    }

    public void FrontCam()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(true);


        // SendMessage calls the method of that name on CameraMain's components; Unity logs an
        // error if no component receives it.
        CameraMain.SendMessage("SetHeight", 5.9f);
        CameraMain.SendMessage("SetDistance", 17.1f);
        CameraMain.SendMessage("SetTargetHeightRatio", .5f);

        currentCam = 3;
        Debug.Log("value of currentCam NOW IS : " + currentCam);
        forCamra[MycamFar].transform.position = camPositions[currentCam].position;
        forCamra[MycamFar].transform.rotation = camPositions[currentCam].rotation;


        changeCamra();
    }

    /// <summary>
    /// The only outer view that keeps the previous height and distance and does not move forCamra.
    /// Orbit and zoom are re-enabled after changeCamra disables them, so this order must stay.
    /// </summary>
    public void RearCam()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(true);

        currentCam = 1;

        changeCamra();
        CameraMain.GetComponent<DragMouseOrbit>().enabled = true;
        CameraMain.GetComponent<PinchZoom>().enabled = true;
    }
    public void RearCamNear()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(true);

        // Higher and farther than FrontCam (26.5 and 45.7 against 5.9 and 17.1), with a target
        // height ratio of 0.
        CameraMain.SendMessage("SetHeight", 26.5f);
        CameraMain.SendMessage("SetDistance", 45.7f);
        CameraMain.SendMessage("SetTargetHeightRatio", 0f);
        currentCam = 5;
        Debug.Log("value of currentCam NOW IS : " + currentCam);
        forCamra[MycamFar].transform.position = camPositions[currentCam].position;
        forCamra[MycamFar].transform.rotation = camPositions[currentCam].rotation;


        changeCamra();
    }

    public void LeftCam()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(true);

        // LeftCam and RightCam use the same camera settings and differ only in the camPositions
        // index, 0 against 2.
        CameraMain.SendMessage("SetHeight", 45.7f);
        CameraMain.SendMessage("SetDistance", 47.9f);
        CameraMain.SendMessage("SetTargetHeightRatio", .2f);
        currentCam = 0;
        Debug.Log("value of currentCam NOW IS : " + currentCam);
        forCamra[MycamFar].transform.position = camPositions[currentCam].position;
        forCamra[MycamFar].transform.rotation = camPositions[currentCam].rotation;


        changeCamra();
    }

    public void RightCam()
    {
        CameraInner[MycamFar].SetActive(false);
        CameraMain.SetActive(true);

        CameraMain.SendMessage("SetHeight", 45.7f);
        CameraMain.SendMessage("SetDistance", 47.9f);
        CameraMain.SendMessage("SetTargetHeightRatio", .2f);
        currentCam = 2;
        Debug.Log("value of currentCam NOW IS : " + currentCam);
        forCamra[MycamFar].transform.position = camPositions[currentCam].position;
        forCamra[MycamFar].transform.rotation = camPositions[currentCam].rotation;


        changeCamra();
    }

    /// <summary>
    /// Marks the level after the given index as unlocked. The argument is incremented first, so
    /// currentLevel 0 becomes 1 and sets levelTwo, and 8 becomes 9 and sets levelTen. Numbers with
    /// no matching case write nothing. The key names must match the ones LevelLockManager reads.
    /// </summary>
    void unlockLevels(int number)
    {
        number++;
        Debug.Log("What is level number : " + number);
        switch (number)
        {
            case 0:
                PlayerPrefs.SetInt("levelOne", 1);
                break;
            case 1:
                PlayerPrefs.SetInt("levelTwo", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("levelThere", 1);
                break;
            case 3:
                PlayerPrefs.SetInt("levelFour", 1);
                break;
            case 4:
                PlayerPrefs.SetInt("levelFive", 1);
                break;
            case 5:
                PlayerPrefs.SetInt("levelSix", 1);
                break;
            case 6:
                PlayerPrefs.SetInt("levelSeven", 1);
                break;
            case 7:
                PlayerPrefs.SetInt("levelEight", 1);
                break;
            case 8:
                PlayerPrefs.SetInt("levelNine", 1);
                break;
            case 9:
                PlayerPrefs.SetInt("levelTen", 1);
                break;
        }
    }

    /// <summary>
    /// Unlocks before incrementing, because unlockLevels expects the index of the level just
    /// finished; the loading scene is opened afterwards.
    /// </summary>
    public void nextLevel()
    {
        unlockLevels(PlayerPositionManager.currentLevel);
        PlayerPositionManager.currentLevel++;
        Application.LoadLevel("loading");
    }

    public void backToMain()
    {
        LoadingScreen.SetActive(true);
        Application.LoadLevel("MainMenu");
        // The pause and end screens leave the scale at 0, and the static value carries into the
        // menu scene, so it is reset here.
        Time.timeScale = 1;
        AdInitializer.ShowBackToMainMenuScreenAdd();
    }

    /// <summary>
    /// Shows the fillers and oil bar and stops the filler button's Animator. After 9 seconds of
    /// scaled time, EngineGo hides them and replaces the filler button with the tap-to-continue
    /// button.
    /// </summary>
    public void FillerBtnClick()
    {
        filler1.SetActive(true);
        filler2.SetActive(true);
        filler3.SetActive(true);
        filler4.SetActive(true);
        OilfillingBar.SetActive(true);
        fillBtn.enabled = false;
        Invoke("EngineGo", 9f);
    }

    public void EngineGo()
    {
        OilfillingBar.SetActive(false);
        filler1.SetActive(false);
        filler2.SetActive(false);
        filler3.SetActive(false);
        filler4.SetActive(false);
        fillerBtn.SetActive(false);
        taptoContinueBtn.SetActive(true);
    }
}
