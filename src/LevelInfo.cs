/*
 * Serializable group of a level's start, pick-up and destination objects and its passenger count.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public GameObject playerStartPos;
    public GameObject destinationPoint;
    public GameObject PickPoint;
    public GameObject LevelObject;
    public int noOfPassengers;
}
