/*
 * Sets up the selected level's route when the scene starts and passes UI button presses on to
 * GameManager. Start reads SelectedLevel and keeps only that level's route active. It places the
 * train engine at the route's crossing start positions and sets each crossing's tracks. It then
 * shows the objective with time frozen until HideO restores it. The class also opens the pick-up
 * and destination doors through PassengerPickHandler and DestinationHandler, and keeps the coin
 * label in step with the stored total.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayController : MonoBehaviour
{
    public GameObject[] route;
    public RouteController routesCrontroller;

    public GameObject MainCam;
    public GameObject TrainControls;
    public GameObject Train;
    public GameObject TrainEngine;
    public GameObject BlackOut;
    public int levelno;
    //-------GamePlay Completed Screen and Faild Screen Scripts
    public GameManager gpControllerMain;

    public Text ObjectiveText;
    public GameObject Objective;

    public Text CoinsText;
    private PassengerPickHandler PPH;
    private DestinationHandler DH;
    public SoundController soundController;

    public GameObject DoorHelp;

    // Use this for initialization
    void Start()
    {
        // Set to 0 only when the key is absent, so the door help shows until its close handler
        // stores 7.
        if (!PlayerPrefs.HasKey("MyHelpFirstTimeDoor"))
        {
            PlayerPrefs.SetInt("MyHelpFirstTimeDoor", 0);
        }
        // Takes the RouteController's array, so the order of routes there is the level order.
        route = routesCrontroller.Routes;
        levelno = PlayerPrefs.GetInt("SelectedLevel");
        // These lookups replace any value assigned in the inspector.
        gpControllerMain = FindObjectOfType<GameManager>();
        PPH = FindObjectOfType<PassengerPickHandler>();
        DH = FindObjectOfType<DestinationHandler>();
        initRoutes(levelno);
        Debug.Log("Level Number in Start is  " + levelno);
        ObjectiveTextDisplay();
    }

    // Update is called once per frame
    void Update()
    {
        // Reads TotalCoins every frame so coins spent or earned elsewhere show at once.
        CoinsText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
    }

    public void ObjectiveTextDisplay()
    {
        Objective.SetActive(true);
        ObjectiveTexts(levelno);

        // Play stays frozen until HideO sets the scale back to 1.
        Time.timeScale = 0;
    }

    void initRoutes(int no)
    {
        // The first level resets both help flags to 0, which lets GameManager.closeRaceBTN later
        // move the brake flag to 7.
        if (levelno == 0)
        {
            PlayerPrefs.SetInt("ForRaceBTN", 0);
            PlayerPrefs.SetInt("ForBrakeBTN", 0);
        }

        if (PlayerPrefs.GetInt("MyHelpFirstTimeDoor") == 0)
        {
            DoorHelp.SetActive(true);
        }

        // Every route other than levelno is deactivated; if levelno is past the end of the array,
        // all routes are turned off.
        for (int i = 0; i < route.Length; i++)
        {
            if (i == levelno)
            {
                Debug.Log("level number in initRoute is " + levelno);
                RouteHandler routeObj = route[i].GetComponent<RouteHandler>();
                Debug.Log("route num in initRoute is " + route[i]);
                // Each crossing entry moves the engine to its own start, so with several entries
                // the last one decides where the train begins. Every entry's end object and
                // crossing are still activated.
                for (int j = 0; j < routeObj.ActiveCrossingInfo.Length; j++)
                {
                    TrainEngine.transform.position =
                        routeObj.ActiveCrossingInfo[j].StartPosition.position;
                    TrainEngine.transform.rotation =
                        routeObj.ActiveCrossingInfo[j].StartPosition.rotation;
                    routeObj.ActiveCrossingInfo[j].EndObject.SetActive(true);
                    TrackSetting(routeObj.ActiveCrossingInfo[j]);
                }
            }
            else
            {
                route[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Activates the crossing, then applies each flagged track in the order left, center, right. If
    /// several flags are set, all their moves run in that order; if none is set, the crossing is
    /// left as it is.
    /// </summary>
    void TrackSetting(CrossingInfo crossInfoObj)
    {
        crossInfoObj.CrossingObject.SetActive(true);
        CrossingHandler crossObj = crossInfoObj.CrossingObject.GetComponent<
            CrossingHandler>();

        if (crossInfoObj.LeftTrack)
        {
            crossObj.MoveLeftTrack();
        }

        if (crossInfoObj.CenterTrack)
        {
            crossObj.MoveCenterTrack();
        }

        if (crossInfoObj.RightTrack)
        {
            crossObj.MoveRightTrack();
        }
    }

    public void OpenDoor()
    {
        // PassengerPickHandler.Start turns the door Animator off, so it must be enabled before
        // DoorOpen sets its parameters.
        PPH.Door.gameObject.GetComponent<Animator>().enabled = true;
        PPH.DoorOpen();

        PPH.DoorBtn.SetActive(false);

        Debug.Log("door is open now");
    }

    public void DestinationDoorOpen()
    {
        DH.Door.gameObject.GetComponent<Animator>().enabled = true;
        DH.DoorOpen();

        DH.CloseDoorBtn.SetActive(false);

        Debug.Log("destination door is open now");
    }

    public void FirstTimeDoorbuttonHelpClose()
    {
        DoorHelp.SetActive(false);
        // Storing 7 gives initRoutes a non-zero value on its next check, so the door help stays
        // hidden.
        PlayerPrefs.SetInt("MyHelpFirstTimeDoor", 7);
    }

    public void PauseBtn()
    {
        gpControllerMain.pauseGame();
    }

    public void LevelComplete()
    {
        gpControllerMain.levelComplete();
    }

    public void LevelFailed()
    {
        gpControllerMain.levelFailed();
    }

    public void NextLevelBtn()
    {
        gpControllerMain.nextLevel();
    }

    public void ReplayBtn()
    {
        gpControllerMain.restartGame();
        AdInitializer.ShowGameStartedAdd();
    }

    public void ResumeBtn()
    {
        gpControllerMain.resumeGame();
    }

    public void HomeBtn()
    {
        gpControllerMain.backToMain();
        AdInitializer.ShowBackToMainMenuScreenAdd();
    }

    public void ObjectiveTexts(int num)
    {
        // Every branch writes the same sentence, so any level number shows it.
        switch (num)
        {
            case 0:
                ObjectiveText.text =
                    "Drop these Passengers to the other station. Beware of Sharp Turns and Signals.";

                break;
            case 1:
                ObjectiveText.text =
                    "Drop these Passengers to the other station. Beware of Sharp Turns and Signals.";

                break;
            case 2:
                ObjectiveText.text =
                    "Drop these Passengers to the other station. Beware of Sharp Turns and Signals.";

                break;
            default:
                ObjectiveText.text =
                    "Drop these Passengers to the other station. Beware of Sharp Turns and Signals.";

                break;
        }
    }

    public void ShowObjective()
    {
        if (Objective)
        {
            Objective.SetActive(true);
        }
    }

    /// <summary>
    /// Time must run again first, because Invoke counts scaled time; at a scale of 0 the blackout
    /// would never be removed.
    /// </summary>
    public void HideO()
    {
        BlackOut.SetActive(true);
        Time.timeScale = 1;
        Invoke("BlackOutController", 0.2f);
    }

    /// <summary>
    /// Ends the short blackout that covers hiding the objective panel.
    /// </summary>
    public void BlackOutController()
    {
        BlackOut.SetActive(false);

        Objective.SetActive(false);
    }
}
