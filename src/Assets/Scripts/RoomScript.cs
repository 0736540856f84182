/*
 * Builds one room: a ring of wall tiles around a square interior of side size, centred on the
 * object, plus a randomly enlarged BoxCollider2D that later placement checks hit. Once the manager
 * reports doneSpawning, the room shrinks the collider and looks for the nearest other room across
 * the map at its height. If their vertical spans overlap and the pair is not yet recorded, it
 * spawns a hallway between their facing edges and records the pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomScript : MonoBehaviour
{
    public float size;

    public GameObject wallPrefab;

    Vector3 spawnPos;

    BoxCollider2D col;

    float paddedSize;

// Better way to spawn walls
    float xPos;
    float yPos;

    RoomManagerScript rmS;

    bool hallwayChecked;

    Vector4 connectionPoss;
    Vector4 connectionPoss2;


    public GameObject hallwayPref;

    void Start()
    {
        rmS = FindObjectOfType<RoomManagerScript>();
        // xPos, yPos is the outer top-left corner of the wall ring, one unit beyond the interior.
        // For example, size 4 at the origin gives (-3, 3).
        xPos = transform.position.x - (size /2 +1);
        yPos = transform.position.y + (size /2 + 1);
        SpawnWalls();


        if (size%2 != 0)
        {
            // Odd sizes put wall centres on whole numbers. Shifting after SpawnWalls also moves
            // the child walls onto the half-unit grid that even rooms use.
            transform.Translate(new Vector3(0.5f,0.5f));
        }
    }
    void Update()
    {
        if (rmS.doneSpawning && !hallwayChecked)
        {
            // A half-width of (size - 0.1)/2 stays just inside the wall tiles, which begin size/2
            // from the centre.
            col.size = new Vector2(size -0.1f, size - 0.1f);
            StartCoroutine("HorizontalRoomCheck");
            hallwayChecked = true;
        }
    }

    void SpawnWalls()
    {
        paddedSize = size + 2;

        // Each side lays size + 1 tiles and owns one corner, closing the ring. For size 4 at the
        // origin, the sides run along y 2.5, x 2.5, y -2.5 and x -2.5, enclosing the cells from -2
        // to 2.
        for (int i = 1; i < paddedSize; i++)
        {
            spawnPos = new Vector3(xPos + i +0.5f, yPos + -0.5f, 0f);
            Instantiate(wallPrefab, spawnPos, Quaternion.identity, transform);
        }
        for (int i = 1; i < paddedSize; i++)
        {
            spawnPos = new Vector3(xPos + size + 1.5f, yPos + -i - 0.5f, 0f);
            Instantiate(wallPrefab, spawnPos, Quaternion.identity, transform);
        }
        for (int i = 1; i < paddedSize; i++)
        {
            spawnPos = new Vector3(xPos + (paddedSize - 0.5f - i), yPos + -size - 1.5f, 0f);
            Instantiate(wallPrefab, spawnPos, Quaternion.identity, transform);
        }
        for (int i = 1; i < paddedSize; i++)
        {
            spawnPos = new Vector3(xPos + .5f, (yPos - size -2) + .5f + i, 0f);
            Instantiate(wallPrefab, spawnPos, Quaternion.identity, transform);
        }

        col = gameObject.GetComponent<BoxCollider2D>();
        // Random.Range(3, 5) yields 3 or 4 separately per axis, so the padded box keeps later
        // rooms further away.
        col.size = new Vector2(size + Random.Range(3, 5), size + Random.Range(3, 5));
    }

    IEnumerator HorizontalRoomCheck()
    {
        yield return new WaitForSeconds(.2f);

        // The box is centred at x 0 and spans the map's width, is as tall as this room and sits at
        // its height. It also catches this room's own collider.
        Collider2D[] col = Physics2D.OverlapBoxAll(new Vector2(0, transform.position.y), new Vector2(25.8f, size), 0f);



        List<Collider2D> roomsToCompare = new List<Collider2D>();

        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].tag != "WallObject") { roomsToCompare.Add(col[i]); }
        }

        if (roomsToCompare.Count > 1)
        {
            float smallestXDif = 40;
            float xrange = 0;
            int index = 0;
            for (int i = 0; i < roomsToCompare.Count; i++)
            {
                xrange = Mathf.Abs(roomsToCompare[i].transform.position.x - transform.position.x);
                // The start value 40 exceeds any distance across the map. Requiring a distance
                // above 1 skips this room itself, whose distance is 0.
                if (smallestXDif > xrange && xrange > 1)
                {
                    smallestXDif = xrange;
                    index = i;
                }

            }

            int closestRoomSize = (int)roomsToCompare[index].GetComponent<RoomScript>().size;
            int thisRoomSize = (int)size;
            int xBig = (int)Mathf.Max(roomsToCompare[index].transform.position.x, transform.position.x);
            int xSmall = (int)Mathf.Min(roomsToCompare[index].transform.position.x, transform.position.x);


            connectionPoss = new Vector4(xSmall, xBig, thisRoomSize, closestRoomSize);
            connectionPoss2 = new Vector4(xSmall, xBig, closestRoomSize,thisRoomSize);
            // The other room of a pair builds the same x values with its sizes swapped, so
            // checking both orders stops a second hallway. Example: rooms at x -5 (size 4) and 3
            // (size 6) store (-5, 3, 4, 6), which the second room's connectionPoss2 matches.
            if (!rmS.horizontalConnect.Contains(connectionPoss) && !rmS.horizontalConnect.Contains(connectionPoss2))
            {
                RoomScript closestRoom = roomsToCompare[index].GetComponent<RoomScript>();

                // Example: a size 4 room at y 0 spans -2 to 2 and a size 6 room at y 1 spans -2 to
                // 4, so the shared span is -2 to 2. yRandom is then -1.5 to 1.5, a row centre
                // inside both rooms.
                int yBig = (int)Mathf.Min(
                    roomsToCompare[index].transform.position.y + closestRoom.size / 2,
                    transform.position.y + size/2
                    );
                int yLittle = (int)Mathf.Max(
                    roomsToCompare[index].transform.position.y - closestRoom.size / 2,
                    transform.position.y - size / 2
                    );
                if (yBig> yLittle)
                {
                    GameObject hallway;
                    float yRandom;
                    Vector3 spawn;
                    Vector2 fromPos;
                    Vector2 toPos;
                    if (transform.position.x < closestRoom.transform.position.x)
                    {
                        yRandom = Random.Range(yLittle, yBig) + 0.5f;
                        spawn = new Vector3(0, yRandom);
                        hallway = Instantiate(hallwayPref, spawn, Quaternion.identity);
                        // fromPos is the left room's right edge and toPos is the right room's left
                        // edge. This keeps startPos.x below endPos.x, as HallwayScript's wall loop
                        // expects.
                        fromPos = new Vector2(transform.position.x + (size / 2), yRandom);
                        toPos = new Vector2(closestRoom.transform.position.x - (closestRoom.size / 2), yRandom);
                        name = name + "Hey";
                    }
                    else
                    {
                        yRandom = Random.Range(yLittle, yBig) + 0.5f;
                        spawn = new Vector3(0, yRandom);
                        hallway = Instantiate(hallwayPref, spawn, Quaternion.identity);
                        fromPos = new Vector2(Mathf.CeilToInt(closestRoom.transform.position.x + (closestRoom.size / 2)), yRandom);
                        toPos = new Vector2(transform.position.x - (size / 2), yRandom);
                        name = name + "No Hey";
                    }
                    hallway.GetComponent<HallwayScript>().startPos = fromPos;
                    hallway.GetComponent<HallwayScript>().endPos = toPos;
                    rmS.horizontalConnect.Add(connectionPoss);
                }


            }


        }
        StopCoroutine("HorizontalRoomCheck");
    }

}
