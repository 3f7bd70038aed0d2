using UnityEngine;

/// <summary>
/// All routes of the gameplay scene, one per level, indexed by level number.
/// </summary>
public class RouteController : MonoBehaviour
{
    public GameObject[] Routes;
}
