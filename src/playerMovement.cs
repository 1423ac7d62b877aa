using UnityEngine;
using Mirror;

public class playerMovement : NetworkBehaviour
{
    [Header("Movement")]
    public float speed = 12f;
    public float sprintMultiplyer = 2f;
    public float gravity = -9.81f;
    public float jumpHeight = 3f;
    public float groundDistance = 0.4f;

    
    public CharacterController controller;

    [Header("Components")]
    public Transform groundCheck;

    public LayerMask groundMask;
    //Has to be the same layer as the ground. Have to make sure 
    //the ground has that layer as well.
    Vector3 velocity;
    public bool isGrounded;

    private void Movement(){
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
        if (isGrounded && velocity.y < 0)
        {
            // A small downward pull, rather than 0, keeps the controller pressed to the ground so
            // the ground check stays true.
            velocity.y = -2f;
        }

        //Create Vector two vars of movement for character with
        //vertical and horizontal inputs

        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
    
        // Sprint only speeds up forward movement.
        if(Input.GetKey("left shift") && z > 0){
            z *= sprintMultiplyer; 
        }

        //Create a move vector 3 variable
        //THis takes our transfrom right and our x input to get the right
        //movement. It does the same for the z axis.
        //We add those two vectors to get the total move vector
        //This is so our character will move in relation to his forward 
        Vector3 move = transform.right * x + transform.forward * z;

        //move controller in the direction of the move vector by speed
        //Delta time is used to adjust for different speedings of different machines
        controller.Move(move * speed * Time.deltaTime);
    
        if (Input.GetButton("Jump") && isGrounded)
        {
            // This gives the speed needed to reach jumpHeight. With 3 and -9.81 that is
            // sqrt(58.86), about 7.67. Gravity must be negative, or the root is invalid.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
            
        }

        velocity.y += gravity * Time.deltaTime;
        // Velocity is per second, so it is scaled by deltaTime again when applied.
        controller.Move(velocity * Time.deltaTime);
    }

    void Update(){


        // Only the owning client reads input and moves this player.
        if(isLocalPlayer){
            Movement();
        }
        
    }
}
