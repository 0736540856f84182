/*
 * Drives room generation. Start places a first room, and when spawnRooms is set a second coroutine
 * launches a placement every 0.02 s at random points and sizes. Each SpawnRoom reads the shared
 * roomSpawnPoint and roomSize fields when its delay ends, so those fields act as its arguments.
 * Only that second coroutine sets doneSpawning, which RoomScript instances poll before linking
 * rooms through horizontalConnect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomManagerScript : MonoBehaviour
{
    public Vector2 roomSpawnPoint;
    public int roomSize;
    public GameObject roomPrefab;

    const int mapTopX = 13;
    const int mapBottomX = -13;
    const int mapTopY = 11;
    const int mapBottomY = -11;
    /// <summary>
    /// Each entry holds two rooms' truncated x positions, smaller first, followed by their two
    /// sizes.
    /// </summary>
    public List<Vector4> horizontalConnect = new List<Vector4>();

    public int amountToLoop = 50; // 50 for shitroom
    public bool spawnRooms = false;
    public bool doneSpawning = false;
    bool doneHallwaying;

    public int smallestRoomSize = 4; // 4
    public int largestRoomSize = 6; // 6
    void Start()
    {
        // Integer Random.Range excludes its top, so randX is 16 to 20 and randY is -16 to -12.
        // Integer halving then gives x 8 to 10 and y -8 to -6, and roomSize is 4 or 5.
        int randX = Random.Range(mapTopX+ 3, mapTopY + 10);
        int randY = Random.Range(mapBottomY - 5, mapBottomY);
        roomSpawnPoint.x = randX/2;
        roomSpawnPoint.y = randY/2;
        roomSize = Random.Range(4, 6);

        StartCoroutine("SpawnRoom");

        // Spawn Ultra Random Rooms anywhere around the Map
        if (spawnRooms)
        {
            StartCoroutine("ShitRooms");
        }
    }
    void Update()
    {
          if (doneSpawning && !doneHallwaying)
        {
            StartCoroutine("HallwayMaker");
            doneHallwaying = true;
        }
    }

    IEnumerator HallwayMaker()
    {
        yield return new WaitForSeconds(0.02f);

           for (int i = 0; i < horizontalConnect.Count; i++)
          {
          }
        StopCoroutine("HallwayMaker");
    }



    // Spawn many rooms for funny
    IEnumerator ShitRooms()
    {
        for (int i = 0; i < amountToLoop; i++)
        {
            roomSize = Random.Range(3, 9);
            // x falls between -10 and 10 and y between -8 and 8; roomSize is 3 to 8.
            roomSpawnPoint = new Vector2(Random.Range(mapBottomX +3, mapTopY), Random.Range(mapBottomY +3 , mapTopY - 2));
            StartCoroutine("SpawnRoom");
            yield return new WaitForSeconds(0.02f);
        }
        doneSpawning = true;
        StopCoroutine("ShitRooms");
    }

    //Make a room
    IEnumerator SpawnRoom()
    {
        yield return new WaitForSeconds(0.01f);

        bool spawnCheck = IsRoomAtPoint(roomSpawnPoint, roomSize);
        // The room shrinks one unit at a time until it fits. Shrinking stops at size 4 or less, so
        // an overlap there means no room is made. Example: size 7 blocked at 7 and 6 but clear at
        // 5 places a size 5 room.
        while (spawnCheck)
        {
            if (roomSize <= 4)
            {
                break;
            }
            roomSize--;
            spawnCheck = IsRoomAtPoint(roomSpawnPoint, roomSize);
        }

        if (!spawnCheck)
        {
            GameObject room = Instantiate(roomPrefab,new Vector3(roomSpawnPoint.x, roomSpawnPoint.y,0) , Quaternion.identity);
            room.GetComponent<RoomScript>().size = roomSize;
        }
        StopCoroutine("SpawnRoom");
    }

    // See if the rooms overlap
    bool IsRoomAtPoint(Vector2 roomSpawn, float roomSize)
    {
        // Any collider counts, walls included. A size 5 room tests a 6.9-unit square.
        Collider2D [] col = Physics2D.OverlapBoxAll(roomSpawn, new Vector2(roomSize +1.9f, roomSize + 1.9f),0f); // roomSize + 1.9f to prevent overlaps that look bad, 2 will cause frequent breakage / collisions
        if (col.Length >= 1)
        {
            return true;
        }
        else
            return false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // Outlines the last chosen spawn area, two units wider than the room.
        Gizmos.DrawWireCube(roomSpawnPoint, new Vector3(roomSize + 2, roomSize + 2));
    }


}
