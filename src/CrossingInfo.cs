using UnityEngine;

/// <summary>
/// Where a crossing starts the train, what it shows at its end, and which of its tracks it uses.
/// </summary>
[System.Serializable]
public class CrossingInfo
{
    public Transform StartPosition;
    public GameObject EndObject;
    public GameObject CrossingObject;
    public bool LeftTrack;
    public bool CenterTrack;
    public bool RightTrack;
}
