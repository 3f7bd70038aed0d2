/*
 * Hides the EnableCollider object one second after the scene starts, then shows it again as soon
 * as a collider tagged train enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableCrossCollider : MonoBehaviour
{
    public GameObject EnableCollider;
    void Start()
    {
        Invoke("initCollider",1f);
    }
    void initCollider()
    {
        EnableCollider.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("train"))
        {
            Debug.Log("train collision");
            if (!EnableCollider.activeSelf)
            {
                EnableCollider.SetActive(true);
            }
        }
    }
}
