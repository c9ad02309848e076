/*
 * Moves a projectile straight to a fixed target point at speed units per second, keeping its z. A
 * plain ball damages whatever trigger it enters, or disappears on reaching the point; a ball
 * tagged "AOE" on arrival damages each child of "Enemies" within aoeRange, plays "boom" and is
 * destroyed a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireBall : MonoBehaviour
{
    public Vector2 target;
    public int speed;
    public int damage;
    bool isAoe;
    public float aoeRange;
    bool isBroken;
    public AudioSource fireSound;

    // Start is called before the first frame update
    void Start()
    {

        if (CompareTag("AOE"))
        {
            isAoe = true;
        }

        isBroken = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Saved because writing the Vector2 from MoveTowards back to position would set z to 0.
        float z = transform.position.z;
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
        transform.position = new Vector3(transform.position.x, transform.position.y, z);

        // Exact equality works because MoveTowards returns the target itself once the remaining
        // distance fits in one step.
        if((Vector2)transform.position == target)
        {
            if (isAoe && !isBroken)
            {
                Transform targets = GameObject.Find("Enemies").transform;
                int count = targets.childCount;
                for(int i = 0; i < count; ++i)
                {
                    if(Vector2.Distance(targets.GetChild(i).position, transform.position) < aoeRange)
                    {
                        targets.GetChild(i).GetComponent<Health>().DoDamage(damage);
                    }
                }

                GetComponent<Animator>().SetBool("boom", true);

                // Stops the blast repeating on later frames while the ball waits on its target to
                // be destroyed.
                isBroken = true;
                fireSound.Play();
                StartCoroutine(WaitBeforeDestroy());


            }
            if(!isAoe)
            {
                fireSound.Play();
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!isAoe)
        {
            collision.gameObject.GetComponent<Health>().DoDamage(damage);
        }
        fireSound.Play();
        Destroy(gameObject);
    }

    IEnumerator WaitBeforeDestroy()
    {
        yield return new WaitForSeconds(1 );
        Destroy(gameObject);
    }
}
