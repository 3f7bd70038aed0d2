/*
 * Drives the selected vehicle from UI input. Start activates the engine body chosen by a saved
 * index, stores that index in myVehicle and attaches the joint to it. Update then turns the slider
 * value into that body's velocity every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainInput : MonoBehaviour {
    public Rigidbody[] engine;
    public SoundController soundcontroller;
    public float ForwardInput;
    public float SteerInput;
    public Slider speedSlider;
    public bool BrakeValue;
    public GameObject MyJointThing;

    public static int myVehicle = 1;

    // Start is called before the first frame update
    void Start() {
        // GetInt returns 0 when the key was never saved, so engine 0 is chosen by default.
        int vehicleNum = PlayerPrefs.GetInt("MySelectedVehicleNum");
        for (int i = 0; i <= 2; i++) {
            if (i == vehicleNum) {
                engine[vehicleNum].gameObject.SetActive(true);

            } else {
                engine[i].gameObject.SetActive(false);
            }

        }



        myVehicle = vehicleNum;
        Debug.LogError("vehicle number selected" + vehicleNum);
        MyJointThing.GetComponent<ConfigurableJoint>().connectedBody = engine[vehicleNum];

    }
    public void ApplyBrake() {
        if (engine[myVehicle].velocity.magnitude > 5) {
            soundcontroller.Brake.Play();
        }
        BrakeValue = true;
        // Zeroing the slider is what stops the train, because Update copies the slider into the
        // velocity each frame.
        speedSlider.value = 0;
    }
    public void ReleaseBrake() {
        soundcontroller.Brake.Stop();
        BrakeValue = false;
    }

    // Update is called once per frame
    void Update() {
        ForwardInput = speedSlider.value;
        SteerInput = Input.GetAxis("Horizontal");
        // The active engine runs ForwardInput units per second along its forward direction.
        engine[myVehicle].velocity = engine[myVehicle].transform.forward * ForwardInput;
    }
}
