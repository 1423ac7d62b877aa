/*
 * Turns the local player's body left-right and its camera up-down from mouse input, and keeps only
 * that player's camera and listener active.
 */
using UnityEngine;
using Mirror;

public class mouseLook : NetworkBehaviour
{
     public float mouseSensitivity = 100f;
     public GameObject camera;

     float xRotation = 0f;

     
     void Start(){
        Cursor.lockState = CursorLockMode.Locked;
        // Disabled everywhere first, so other players' cameras never render or listen on this
        // instance.
        camera.GetComponent<Camera>().enabled = false;
        camera.GetComponent<AudioListener>().enabled = false;
        if(isLocalPlayer){
            camera.GetComponent<Camera>().enabled = true;
            camera.GetComponent<AudioListener>().enabled = true;
        }
    }
    void mouseLookx(){
        float mouseX =  Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;

        float mouseY =  Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        xRotation -= mouseY;
        // Pitch is clamped at ±90 degrees so the camera cannot flip over.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        camera.transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);


        transform.Rotate(Vector3.up * mouseX);
    }

    void Update(){
        if(isLocalPlayer){
            mouseLookx();
        }
    }
}
