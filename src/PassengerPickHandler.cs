/*
 * Runs the boarding sequence at the pick-up station. A dedicated camera is shown while the main
 * camera and train controls are off. The door opens and passengers walk in on their NavMeshAgents.
 * Once all are aboard, the door closes, a short blackout plays and control returns to the player.
 * Each step is chained through Invoke delays of 2, 3 and 0.8 seconds of scaled time.
 */
using UnityEngine;

public class PassengerPickHandler : MonoBehaviour
{
    public Animator Door;
    public GameObject[] busInPositions;
    public GameObject[] Characters;
    public bool isDoorClosed;
    public GameplayController gpController;
    public GameObject MyCamera;

    public GameObject DoorBtn;
    public GameObject CameraHelpHand;

    // Use this for initialization
    void Awake()
    {
        if (!gpController)
        {
            gpController = FindObjectOfType<GameplayController>();
        }
    }

    void EnableOrDisableObjects(bool value)
    {
        gpController.MainCam.SetActive(value);
        gpController.TrainControls.SetActive(value);
    }

    // Use this for initialization
    void Start()
    {
        // Resets the camera help flag on every scene start, so the first AllSetToGo in each scene
        // leaves the help hand visible.
        PlayerPrefs.SetInt("CameraHelp", 0);

        EnableOrDisableObjects(false);
        MyCamera.SetActive(true);

        // Stays off until GameplayController.OpenDoor enables it.
        Door.gameObject.GetComponent<Animator>().enabled = false;
    }

    public void DoorOpen()
    {
        Door.SetBool("DoorOpen", true);
        Door.SetBool("DoorClose", false);

        Invoke("MoveCharacters", 2);
    }

    public void DoorClose()
    {
        // A passenger counts as aboard once its parent is the transform of its MoveCharacter's
        // ParentTrain. The door closes only when every passenger is aboard; with no characters,
        // the count matches at once and it closes.
        int count = 0;
        for (int i = 0; i < Characters.Length; i++)
        {
            if (Characters[i].transform.parent == Characters[i].GetComponent<
                MoveCharacter>().ParentTrain.transform)
            {
                count++;
            }
        }

        if (count == Characters.Length)
        {
            Door.SetBool("DoorClose", true);
            Door.SetBool("DoorOpen", false);
            isDoorClosed = true;
            Invoke("blackOutHandler", 3f);
        }
    }

    public void blackOutHandler()
    {
        if (isDoorClosed)
        {
            gpController.BlackOut.SetActive(true);
            Invoke("AllSetToGo", 0.8f);
            // Clearing the flag makes later calls do nothing until DoorClose sets it again.
            isDoorClosed = false;
        }
    }

    public void AllSetToGo()
    {
        StopCharacters();
        gpController.BlackOut.SetActive(false);

        EnableOrDisableObjects(true);
        MyCamera.SetActive(false);

        // The first completion after Start stores 11 and leaves the hand shown; later calls in the
        // same scene hide it.
        if (PlayerPrefs.GetInt("CameraHelp") == 0)
        {
            PlayerPrefs.SetInt("CameraHelp", 11);
        }
        else
        {
            CameraHelpHand.SetActive(false);
        }
    }

    public void StopCharacters()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            Characters[i].GetComponent<NavMeshAgent>().enabled = false;
            // Each passenger's isPassengerDrop flag is set as its agent is turned off.
            Characters[i].GetComponent<MoveCharacter>().isPassengerDrop = true;
        }
    }

    public void MoveCharacters()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            Characters[i].GetComponent<NavMeshAgent>().enabled = true;
        }
    }
}
