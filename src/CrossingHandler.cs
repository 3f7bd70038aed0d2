using UnityEngine;

/// <summary>
/// Puts a crossing's track pieces into the route; each move shows its own piece and leaves the
/// others as they are.
/// </summary>
public class CrossingHandler : MonoBehaviour
{
    public GameObject LeftTrack;
    public GameObject CenterTrack;
    public GameObject RightTrack;

    public void MoveLeftTrack()
    {
        LeftTrack.SetActive(true);
    }

    public void MoveCenterTrack()
    {
        CenterTrack.SetActive(true);
    }

    public void MoveRightTrack()
    {
        RightTrack.SetActive(true);
    }
}
