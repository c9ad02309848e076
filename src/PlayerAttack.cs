/*
 * Each frame the player sprite flips to face the mouse, and a linecast from the player toward the
 * cursor, limited to layer 8, picks the hovered enemy within attackRange; a left click damages
 * that enemy through its Health.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    bool canFightEnemy;
    public GameObject enemy;
    public int damage;
    public float attackRange;

    int layer, layerMask;

    public Camera view;
    public AudioSource swingSound;

    // Start is called before the first frame update
    void Start()
    {
        canFightEnemy = false;
        enemy = null;
        layer = 8;
        // Mask for layer 8 alone: 1 << 8 = 256, so the linecast ignores every other layer.
        layerMask = 1 << layer;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The click is checked before this frame's linecast, so it acts on the enemy chosen in
            // the previous frame.
            if(canFightEnemy && enemy != null)
            {
                swingSound.Play();
                enemy.GetComponent<Health>().DoDamage(damage);
            }
        }
        Vector3 pos = view.ScreenToWorldPoint(Input.mousePosition);

        if (pos.x > transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }


        Debug.DrawLine(transform.position, view.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z)), Color.cyan);
        RaycastHit2D mousePosRay;
        Vector2 pos1 = transform.position;
        Vector3 pos2 = new Vector3(pos.x, pos.y, transform.position.z);

        // The assignment works as a condition because a RaycastHit2D counts as true only when it
        // hit a collider; with no hit, canFightEnemy and enemy keep their earlier values.
        if (mousePosRay = Physics2D.Linecast(pos1, pos2, layerMask))
        {
            if (mousePosRay.collider.CompareTag("Enemy") && mousePosRay.distance < attackRange)
            {
                canFightEnemy = true;
                enemy = mousePosRay.transform.gameObject;
            }
            else
            {
                canFightEnemy = false;
                enemy = null;
            }
        }
    }
}
