using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the station stop. When the train lingers in this trigger slowly enough, the train is frozen
/// and moved to the station under a blackout. Opening the door sends the passengers out. Closing it
/// awards coins, and once everyone has arrived the level completes.
/// </summary>
public class DestinationHandler : MonoBehaviour
{
    public Rigidbody StopEngine;
    public Rigidbody engine;//need to access check the velocity of train
    public GameplayController gpController;
    public GameObject[] BusOutPositions;
    public GameObject[] characters;//going to check when all characters leave the trains
    public bool Done;//this is basically to disable the backward collison (but physics is still on)
    public GameObject TrainPos;
    public Animator Door;//reference for animation
    public GameObject MyCam;//the camera which willl be actice when train will come to station
    public GameObject destinationParent;//all the characters are going to be their child. this script is going to access all of them to check if they have been transfred from the station or not
    public bool isDoorClosed;
    public GameObject[] TrainCabins;//reference of trains cabins. we need to set their physics off
    public GameObject Engine;//train engine..we need this to teleport train on new position for next level. this is done to make next part of game play
    public Slider slider;
    public GameObject EnginePos;
    public GameObject[] cabinsPos;
    public GameObject CoinsController;
    public GameObject coin1;
    public GameObject coin2;
    public bool AnimCheck;
    public GameObject CloseDoorBtn;
    void Awake()
    {
        gpController = FindObjectOfType<GameplayController>();
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        CoinsController.SetActive(false);
        coin1.GetComponent<Animator>().enabled = false;
        coin2.GetComponent<Animator>().enabled = false;
        CloseDoorBtn.SetActive(false);
    }
    public void DeactiveTrainCabinsPhysics()
    {
        for (int i=0;i< TrainCabins.Length; i++)
        {
            TrainCabins[i].GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    private void OnTriggerStay(Collider col)
    {
        // OnTriggerStay fires on every physics step while the train is inside, so Done makes the
        // stop sequence run only once.
        if(Done) { return; }
        if (col.gameObject.CompareTag("train"))
        {
            // The train must have slowed to 10 world units per second or less. A faster train
            // passes through unless it slows while still inside.
            if (engine.velocity.magnitude <= 10)
            {
                Done =true;
                Debug.Log(engine.velocity.magnitude);
                // Physics is switched off on the engine and cabins before they are moved, so
                // nothing pushes them away from the placed positions.
                StopEngine.isKinematic = true;
                DeactiveTrainCabinsPhysics();
                slider.value = 0;//reset the train slider value back to zero
                SetTrainInitalPos();
                this.gameObject.GetComponent<MeshRenderer>().enabled = false;
                gpController.TrainEngine.transform.position = TrainPos.transform.position;
                gpController.TrainEngine.transform.rotation = TrainPos.transform.rotation;
                // The blackout hides the teleport. BlackOutController removes it 0.8 s later and
                // swaps to the station camera.
                gpController.BlackOut.SetActive(true);
                Invoke("BlackOutController", 0.8f);
            }
        }
    }
    public void SetTrainInitalPos()
    {
        Engine.transform.position = EnginePos.transform.position;
        Engine.transform.rotation = EnginePos.transform.rotation;
        // cabinsPos is indexed in step with TrainCabins, so it needs at least as many entries.
        for(int i=0;i< TrainCabins.Length; i++)
        {
            TrainCabins[i].transform.position = cabinsPos[i].transform.position;
            TrainCabins[i].transform.rotation = cabinsPos[i].transform.rotation;
        }
    }
    public void BlackOutController()
    {
        Door.gameObject.GetComponent<Animator>().enabled = false;
         gpController.BlackOut.SetActive(false);
        CloseDoorBtn.SetActive(true);
        MyCam.SetActive(true);//turn on the new camera
        MAinControlsOff();
    }
    public void DoorOpen()
    {
        Door.SetBool("DoorOpen",true);
        Door.SetBool("DoorClose",false);
        // Passengers start walking 2 s after the door is told to open.
        Invoke("DropPassenger", 2f);
    }
    public void MAinControlsOff()
    {
        CoinsController.SetActive(true);
        gpController.MainCam.SetActive(false);
        gpController.TrainControls.SetActive(false);
    }
    public void DropPassenger()
    {
        for (int i = 0; i < characters.Length; i++)
        {
            Debug.LogError("settting drop passenger");
            characters[i].GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
            // The int overload of Random.Range excludes 5, so an exit from 0 to 4 is picked.
            // BusOutPositions needs at least five entries, and several characters may share an
            // exit.
            characters[i].GetComponent<MoveCharacter>().DestinationPosition = BusOutPositions[Random.Range(0,5)].transform;
            characters[i].GetComponent<UnityEngine.NavMeshAgent>().destination = characters[i].GetComponent<MoveCharacter>().DestinationPosition.position;
            characters[i].GetComponent<MoveCharacter>().AgentSpeed = characters[i].GetComponent<MoveCharacter>().speed;
        }
        // This lets DoorClose award coins only after passengers were sent out, and only once per
        // DropPassenger call.
        AnimCheck = true;
    }
    public void SetCoinsAnim()
    {
        // A missing key reads as 0. Each award adds 700, e.g. 1200 becomes 1900.
        int totalCoins = PlayerPrefs.GetInt("TotalCoins");
        totalCoins += 700;
        PlayerPrefs.SetInt("TotalCoins",totalCoins);
        Debug.Log("Now total coins are "+totalCoins);
        coin1.SetActive(true);
        coin2.SetActive(true);
        coin1.GetComponent<Animator>().enabled = true;
        coin2.GetComponent<Animator>().enabled = true;
    }
    public void DoorClose()
    {
        // Coins are granted on the first close attempt after drop-off, even if the passengers are
        // still walking and the door stays open.
        if (AnimCheck)
        {
            SetCoinsAnim();
            AnimCheck = false;
        }
        // A character counts as arrived only once its parent is destinationParent. With an empty
        // characters array, 0 equals 0 and the door closes at once.
        int sum= 0;
        for (int i = 0; i < characters.Length; i++)
            {
           if(characters[i].transform.parent == destinationParent.transform)
            { sum++; }
            }
        if (sum== characters.Length)
        {
            Debug.Log("Close door value: " +sum);
            Door.SetBool("DoorClose", true);
            Door.SetBool("DoorOpen", false);
            isDoorClosed =true;
            Debug.Log("door is closed.");
            // The level completes 3 s after the door closes.
            Invoke("blackOutHandler",3f);
        }
    }
    public void blackOutHandler()
    {
        if (isDoorClosed)
        {
            //game is complete
            GameComplete();
            Debug.Log("level complete");
        }
    }
    public void GameComplete()
    {
        gpController.LevelComplete();
    }
    private void OnTriggerExit(Collider col)
    {
        // After a successful stop, leaving the trigger is ignored. Otherwise leaving means the
        // train ran past the station.
        if (Done == true) { return; }
        if (col.gameObject.CompareTag("train"))
        {
            Done = false;
            Debug.Log("Game Over");
            gpController.LevelFailed();
        }
    }
}
