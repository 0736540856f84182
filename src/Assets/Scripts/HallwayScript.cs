/*
 * Builds one horizontal corridor between two room edges. The creator sets startPos and endPos
 * right after instantiating, before Start runs. Start moves the object to their midpoint and lays
 * wall tiles one unit above and below the corridor row. The first Update then removes wall objects
 * in the corridor's own row, opening the rooms' walls.
 */
using UnityEngine;

public class HallwayScript : MonoBehaviour
{
    public Vector2 startPos, endPos;

    Transform trans;

    public GameObject wallPref;

    bool destroyedWalls;
    void Start()
    {
        trans = GetComponent<Transform>();

        float xMid = (startPos.x + endPos.x) / 2 ;
        float yMid = (startPos.y + endPos.y) / 2;

        trans.position = new Vector3(xMid, yMid, 0);

        SpawnHorizontalHallwayWalls();
    }
    void Update()
    {
        if (!destroyedWalls)
        {
            // The box is the hallway's length wide and 0.7 high around its row, so the side walls
            // at one unit above and below stay outside it.
            Collider2D[] col = Physics2D.OverlapBoxAll(trans.position, new Vector3(Mathf.Abs(endPos.x - startPos.x), 0.7f),0f);
            for (int i = 0; i < col.Length; i++)
            {
                if (col[i].tag == "WallObject" || col[i].gameObject.name == "Wall(Clone)")
                {
                    Destroy(col[i].gameObject);
                }
            }
            destroyedWalls = true;
        }
    }
    void SpawnHorizontalHallwayWalls()
    {
        float hallwayLength = Mathf.Abs(startPos.x - endPos.x);

        Debug.Log(-hallwayLength/2);
        Debug.Log(hallwayLength / 2);
        // The cast truncates startPos.x. Example: startPos.x 2 and endPos.x 6 give i = 2 and 3, so
        // walls go at x 3.5 and 4.5.
        for (int i = (int) startPos.x; i < endPos.x -2 ; i++)
        {
            if (Physics2D.OverlapBoxAll(new Vector2(i +1.5f, endPos.y + 1), new Vector2(0.3f, 0.3f), 0f, 6).Length < 1)
            {
                Instantiate(wallPref, new Vector2(i + 1.5f, endPos.y + 1),Quaternion.identity, trans);
            }
            if (Physics2D.OverlapBoxAll(new Vector2(i + 1.5f, endPos.y - 1), new Vector2(0.3f, 0.3f), 0f).Length < 1)
            {
                Instantiate(wallPref, new Vector2(i + 1.5f, endPos.y - 1), Quaternion.identity, trans);
            }
        }
    }
}
