/*
 * Free-flying camera. Mouse movement turns it, WASD or the arrows move it along its facing, Q and
 * E move it up and down along its own up axis, Shift speeds it up, Control slows it down, and End
 * toggles cursor locking.
 */
using UnityEngine;
 
public class FlyCam : MonoBehaviour {
 
    /*
    FEATURES
        WASD/Arrows:    Movement
                  Q:    Climb
                  E:    Drop
                      Shift:    Move faster
                    Control:    Move slower
                        End:    Toggle cursor locking to screen (you can also press Ctrl+P to toggle play mode on and off).
    */
 
    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;
 
    private float rotationX = 0.0f;
    private float rotationY = 0.0f;
 
    void Start ()
    {
        Screen.lockCursor = true;
    }
 
    void Update () {
        rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
        rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
        // Pitch is clamped to ±90 so the view cannot flip over; yaw builds up without limit.
        rotationY = Mathf.Clamp (rotationY, -90, 90);
 
        // Yaw about world up is applied first, then pitch about the local left axis; reversing the
        // order would tilt the yaw axis.
        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
 
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
            // Fast speed is 10 × 3 = 30 units/s; the slow branch below gives 10 × 0.25 = 2.5
            // units/s.
            transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
            transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else {
            transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
 
        // Climb and drop run at 4 units/s along the camera's own up axis, not world up.
        if (Input.GetKey (KeyCode.Q)) {transform.position += transform.up * climbSpeed * Time.deltaTime;}
        if (Input.GetKey (KeyCode.E)) {transform.position -= transform.up * climbSpeed * Time.deltaTime;}
 
        if (Input.GetKeyDown (KeyCode.End))
        {
            Screen.lockCursor = (Screen.lockCursor == false) ? true : false;
        }
    }
}
