/*
 * Walks a passenger with a NavMeshAgent to a stop point, then moves it between a train parent and
 * a passenger parent. Start caches the agent and Animator and picks a target. Update drives the
 * animator and destination. On arrival, PassengerHandler reparents the passenger and closes a
 * door. The pick and drop flags let each transfer happen once.
 */
using UnityEngine;

public class MoveCharacter : MonoBehaviour {
    public Transform DestinationPosition;
    private NavMeshAgent Agent;
    private Animator Controller;
    public float AgentSpeed;
    public PassengerPickHandler MoveController;
    public DestinationHandler destHandler;
    public bool reachedAtDestination;
    public GameObject ParentTrain;
    public GameObject ParentPassenger;
    public GameObject Passenger;
    public float speed;
    public GameplayController gpController;
    public int LevelNo;
    public bool isPassengerPick, isPassengerDrop;
    void Awake()
    {
        gpController = FindObjectOfType<GameplayController>();
    }
    // Use this for initialization
    void Start () {
        LevelNo = PlayerPrefs.GetInt("SelectedLevel");
        MoveController = FindObjectOfType<PassengerPickHandler>();
        destHandler = FindObjectOfType<DestinationHandler>();
        Controller = Passenger.GetComponent<Animator>();
        Agent = Passenger.GetComponent<NavMeshAgent>();
        Passenger.GetComponent<NavMeshAgent>().enabled = false;
        // Random.Range with ints excludes the upper bound, so the target is one of indices 0 to 4.
        DestinationPosition = MoveController.busInPositions[Random.Range(0, 5)].transform;
        AgentSpeed = speed;
        isPassengerPick = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Agent.isActiveAndEnabled)
        {
            Controller.SetFloat("Speed", AgentSpeed);
            Agent.destination = DestinationPosition.position;
        }
        if (Agent.hasPath)
        {
            // On the arrival frame the animator still holds the old speed, because SetFloat
            // already ran. The next frame writes 0 and the handler goes on.
            if (Agent.remainingDistance <= Agent.stoppingDistance)
            {
                reachedAtDestination = true;
                AgentSpeed = 0;
                PassengerHandler();
            }
        }
    }
    public void PassengerHandler()
    {
        if (reachedAtDestination)
        {
            // Waits until the animator speed has reached 0 before reparenting.
            if (Controller.GetFloat("Speed") <= 0)
            {
                // The parent check and the flag together pick drop or pick-up. If neither matches,
                // only reachedAtDestination resets.
                if (Passenger.transform.parent == ParentTrain.transform && isPassengerDrop)
                {
                    Passenger.transform.SetParent(ParentPassenger.transform);
                    destHandler.DoorClose();
                    isPassengerDrop = false;
                }
                else if (Passenger.transform.parent == ParentPassenger.transform && isPassengerPick)
                {
                    Passenger.transform.SetParent(ParentTrain.transform);
                    MoveController.DoorClose();
                    isPassengerPick = false;
                }
                reachedAtDestination = false;
            }
        }
    }
}
