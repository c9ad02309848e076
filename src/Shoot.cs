/*
 * Runs a shooter's firing loop: Fire scans the children of the object named targetsParent, picks
 * the one nearest the castle within range, and Attack launches a FireBall at it; Animate and
 * FireBallCooldown then wait shootinterval in total before the next scan. With no target,
 * CheckEnemiesInterval rescans after 0.01 seconds. A shooter tagged "brother" instead takes the
 * first big enemy in child order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    GameObject[] possibleTargets;
    bool hasTarget;
    public float shootinterval;
    int possibleTargetIndex;
    public GameObject fireBall;
    public GameObject castle;
    public int range;
    public string targetsParent;
    bool isAoe;
    bool isBigBoi;
    bool isBrother;
    // Start is called before the first frame update
    void Start()
    {
        isBigBoi = false;
        isBrother = false;
        // Having any child marks the shooter as area-of-effect, which changes aiming in Attack.
        if (transform.childCount > 0)
        {
            isAoe = true;
        }
        if(CompareTag("brother"))
        {
            isBrother = true;
        }

        Fire();
    }

    // Update is called once per frame
    void Update()
    {
        // -1 means no target was found on the last scan; the target may since have been destroyed.
        if(possibleTargetIndex != -1 && possibleTargets[possibleTargetIndex]) 
            Debug.DrawLine(transform.position, possibleTargets[possibleTargetIndex].transform.position, Color.cyan);
    
    }

    void Fire()
    {
        Transform statues = GameObject.Find(targetsParent).transform;
        int count = statues.childCount;
        possibleTargets = new GameObject[count];
        float nearestDistance = float.MaxValue;
        possibleTargetIndex = -1;
        for(int i = 0; i < count; ++i)
        {
            possibleTargets[i] = statues.GetChild(i).gameObject;
        }
        for (int i = 0; i < count; ++i)
        {
            if (possibleTargets[i].GetComponent<EnemyMovement>())
                isBigBoi = possibleTargets[i].GetComponent<EnemyMovement>().bigBoi;

            float dist = Vector2.Distance(castle.transform.position, possibleTargets[i].transform.position);
            // A brother stops at the first big enemy, ignoring range and distance.
            if (isBigBoi && isBrother)
            {
                nearestDistance = dist;
                possibleTargetIndex = i;
                break;
            }
            // Range is measured from the castle, not the shooter; with range 5, an enemy 4 units
            // from the castle qualifies wherever the shooter is.
            if (dist < nearestDistance && dist < range)
            {
                nearestDistance = dist;
                possibleTargetIndex = i;
            }
        }

        Attack();
    }

    void Attack()
    {
        if(possibleTargetIndex != -1) 
        {
            GetComponent<Animator>().SetBool("ed", true);
            GameObject spawnFireBall = Instantiate(fireBall);
            spawnFireBall.transform.position = transform.position + new Vector3(-1, -0.7f, 0);
            spawnFireBall.GetComponent<FireBall>().speed = 6;

            GameObject possibleTarget = possibleTargets[possibleTargetIndex];
            spawnFireBall.GetComponent<FireBall>().target = possibleTarget.transform.position;
            // Big enemies are aimed 2 units below their position; others from non-AOE shooters are
            // led by movementSpeed along x and lowered by 3 over sprite height, so speed 1 and
            // height 1.5 give an offset of (1, -2).
            if (possibleTarget.GetComponent<EnemyMovement>().bigBoi)
            {
                spawnFireBall.GetComponent<FireBall>().target += new Vector2(0, -2);
            }
            else if (!isAoe)
            {
                spawnFireBall.GetComponent<FireBall>().target += new Vector2(possibleTarget.GetComponent<EnemyMovement>().movementSpeed, -3 / possibleTarget.GetComponent<SpriteRenderer>().size.y);
            }
            StartCoroutine(Animate());
        }
        else 
        {
        StartCoroutine(CheckEnemiesInterval());
        }
    }

    IEnumerator Animate()
    {
        yield return new WaitForSeconds(.25f);
        GetComponent<Animator>().SetBool("ed", false);
        StartCoroutine(FireBallCooldown());
    }
    IEnumerator FireBallCooldown()
    {
        // With Animate's 0.25 s, the next scan starts shootinterval seconds after a shot;
        // shootinterval 2 gives 0.25 + 1.75.
        yield return new WaitForSeconds(shootinterval - .25f);
        Fire();
    }
    IEnumerator CheckEnemiesInterval()
    {
        yield return new WaitForSeconds(.01f);
        Fire();
    }
}
