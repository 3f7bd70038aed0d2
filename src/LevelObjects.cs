/*
 * Serializable lists of objects to switch on or off, split into a gameplay set and a pre-gameplay
 * set.
 */
using UnityEngine;

[System.Serializable]
public class LevelObjects
{
    public GameObject[] activeObjects;
    public GameObject[] inactiveObjects;

    public GameObject[] activeObjects_beforeGamePlay;
    public GameObject[] inactiveObjects_beforeGameplay;
}
