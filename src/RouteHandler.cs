using UnityEngine;

/// <summary>
/// One route: the crossings it is made of.
/// </summary>
public class RouteHandler : MonoBehaviour
{
    public CrossingInfo[] ActiveCrossingInfo;
}
