/*
 * Moves an enemy rightward at movementSpeed until it collides with the object named "castle 1_2",
 * then stops, sets the animator's "attack" flag and enables its Attack component; once no object
 * named "Castle" is found, it walks on.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float movementSpeed;
    bool hitCastle;

    public Animator anim;
    bool attack;
    public bool bigBoi;

    // Start is called before the first frame update
    void Start()
    {
        movementSpeed = 1f;
        // Layer 8 objects stop colliding with each other and with layer 9, so these contacts never
        // set hitCastle.
        Physics2D.IgnoreLayerCollision(8, 8);
        Physics2D.IgnoreLayerCollision(8, 9);
        attack = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hitCastle)
        {
            transform.position = new Vector3(transform.position.x + movementSpeed * Time.deltaTime, transform.position.y, transform.position.z);
            attack = false;
            anim.SetBool("attack", attack);
        }
        else
        {
            GetComponent<Attack>().enabled = true;
            attack = true;
            anim.SetBool("attack", attack);
        }

        // Attack stays enabled; only the movement and the animator flag go back.
        if(hitCastle && !GameObject.Find("Castle"))
        {
            hitCastle = false;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "castle 1_2")
        {
            hitCastle = true;
        }
    }

}
