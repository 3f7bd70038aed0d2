// Plain stand-ins for the main camera's scripts: the orbit and pinch-zoom controls that GameManager
// switches on and off, and the follow camera that GameManager's SendMessage calls set. They move no
// camera: nothing is drawn here.
using UnityEngine;

public class DragMouseOrbit : MonoBehaviour { }

public class PinchZoom : MonoBehaviour { }

public class CameraFollow : MonoBehaviour
{
    public float height, distance, targetHeightRatio;

    public void SetHeight(float value) { height = value; }
    public void SetDistance(float value) { distance = value; }
    public void SetTargetHeightRatio(float value) { targetHeightRatio = value; }
}
