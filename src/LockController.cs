/*
 * Tracks whether an item bought with coins is unlocked. A purchase is stored as 1 under the key
 * prefix plus id, and Start reads it back.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class LockController : MonoBehaviour
{
    public int price;
    public bool islocked;
    public int totalCoins;
    public string prefix;
    public int id;

    [SerializeField]
    private GameObject lockImage;

    // Use this for initialization
    void Start()
    {
        Unlock();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Purchase()
    {
        totalCoins = PlayerPrefs.GetInt("TotalCoins") - price;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        PlayerPrefs.SetInt(prefix + id, 1);
        islocked = false;
    }

    /// <summary>
    /// Only clears islocked when the key holds 1; otherwise the inspector value is kept.
    /// </summary>
    public void Unlock()
    {
        if (PlayerPrefs.GetInt(prefix + id) == 1)
        {
            islocked = false;
        }
    }
}
