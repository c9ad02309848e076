/*
 * Moves the player with W, A, S and D by movementSpeed units per second, writing the transform
 * directly each frame. Keys combine, so two held together move at full speed on both axes. The
 * hitting flags are only reset, and the collision handler does nothing.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] 
    public float movementSpeed;
    public float depthChange;
    bool hittingUp; bool hittingDown; bool hittingLeft; bool hittingRight;
    // Start is called before the first frame update
    void Start()
    {
        hittingDown = false;
        hittingLeft = false;
        hittingRight = false;
        hittingUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("w"))
        {
            // Time.deltaTime keeps speed independent of frame rate; speed 5 at 60 fps moves 5 / 60
            // ≈ 0.083 units a frame.
            transform.position = new Vector3(transform.position.x, transform.position.y + movementSpeed * Time.deltaTime, transform.position.z);
        }
        if (Input.GetKey("a"))
        {
            
            transform.position = new Vector3(transform.position.x + -movementSpeed * Time.deltaTime, transform.position.y, transform.position.z);
        }
        if (Input.GetKey("s"))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + -movementSpeed * Time.deltaTime, transform.position.z);
        }
        if (Input.GetKey("d"))
        {
            transform.position = new Vector3(transform.position.x + movementSpeed * Time.deltaTime, transform.position.y, transform.position.z);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }
}
