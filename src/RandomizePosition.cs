/*
 * Moves the object to the mouse cursor's world position at start and on each F press, clamped to x
 * from -9 to 3 and y from -5 to -1.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomizePosition : MonoBehaviour
{
    public Shoot shootyshootyshootshootshotttyhtoth;
    // Start is called before the first frame update
    void Start()
    {
        changeposition();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            changeposition();
        }
    }

    void changeposition()
    {
        // Only x and y are kept; assigning a Vector2 to position sets z to 0.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector2(mousePos.x, mousePos.y);
        if (transform.position.x < -9)
        {
            transform.position = new Vector2(-9, transform.position.y);
        }
        if(transform.position.x > 3)
        {
            transform.position = new Vector2(3, transform.position.y);
        }
        if(transform.position.y < -5)
        {
            transform.position = new Vector2(transform.position.x, -5);
        }
        // Each axis is clamped on its own; a cursor at (5, 0) ends at (3, -1.2).
        if(transform.position.y > -1.2)
        {
            transform.position = new Vector2(transform.position.x, -1.2f);
        }
    }

    IEnumerator WaitThenChangePosition()
    {
        yield return new WaitForSeconds(shootyshootyshootshootshotttyhtoth.shootinterval);
        changeposition();
    }
}
