using UnityEngine;

public class DrawSorting : MonoBehaviour
{
    private int sortingOrder;
    GameObject actualPos;
    // Start is called before the first frame update
    void Start()
    {
        sortingOrder = 0;
        // Expects at least two children; GetChild(1) throws otherwise.
        actualPos = transform.GetChild(1).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 pos;
        if(actualPos)
        {
            pos = actualPos.transform.position;
        }
        else
        {
            pos = transform.position;
        }
        // Lower objects draw in front: y = -2.5 gives order 250, y = -1 gives 100; Abs mirrors
        // positive y the same way.
        sortingOrder = (int)Mathf.Abs(pos.y * 100);
        GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
    }
}
