using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    [SerializeField] int attackSeconds;
    Animator animator;
    GameObject target;
    [SerializeField] int damage;
    bool isAttacking;
    public AudioSource swingSound;


    // Start is called before the first frame update
    void Start()
    {
        // Starts disabled so enemies do not damage the castle until EnemyMovement enables this on
        // contact; Update only runs while enabled.
        enabled = false;
        target = GameObject.Find("Castle");
        isAttacking = false;
    }

    // Update is called once per frame
    void Update()
    {
        // isAttacking stays true for the whole wait, so only one coroutine is pending at a time.
        if (!isAttacking)
        {
            AttackCycle();
        }
    }

    void AttackCycle()
    {
        isAttacking = true;
        StartCoroutine(WaitThenAttack());
    }

    IEnumerator WaitThenAttack()
    {
        // attackSeconds is an int, so the delay between hits is whole seconds only.
        yield return new WaitForSeconds(attackSeconds);
        // The castle may have fallen during the wait.
        if (target)
        {
            swingSound.Play();
            target.GetComponent<Health>().DoDamage(damage);
        }
        isAttacking = false;
    }
}
