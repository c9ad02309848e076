using UnityEngine;

public class DrawSorting : MonoBehaviour
{
    private int sortingLayer;
    GameObject actualPos;
    // Start is called before the first frame update
    void Start()
    {
        sortingLayer = 0;
        // Expects at least two children; GetChild(1) throws otherwise.
        actualPos = transform.GetChild(1).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 pos;
        if(actualPos)
        {
            pos = (Vector2)actualPos.transform.position;
        }
        else
        {
            pos = (Vector2)transform.position;
        }
        // Lower objects draw in front: y = -2.5 gives order 250, y = -1 gives 100; Abs mirrors
        // positive y the same way.
        sortingLayer = (int)Mathf.Abs(pos.y * 100);
        GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
    }
}
