using UnityEngine;
using UnityEngine.SceneManagement;

// Does the editor's part: builds the scene that the scripts' fields expect, plays it and prints
// it; each line on standard input presses the restart button.
public static class Program
{
    // rooms > 0 turns spawnRooms on with amountToLoop = rooms; 0 keeps the inspector values
    public static void BuildScene(int rooms)
    {
        GameObject wall = new GameObject("Wall");
        wall.tag = "WallObject";
        wall.AddComponent<BoxCollider2D>();

        GameObject hallway = new GameObject("Hallway");
        hallway.AddComponent<HallwayScript>().wallPref = wall;

        GameObject room = new GameObject("Room");
        room.AddComponent<BoxCollider2D>();
        RoomScript roomScript = room.AddComponent<RoomScript>();
        roomScript.wallPrefab = wall;
        roomScript.hallwayPref = hallway;

        GameObject managers = new GameObject("Managers");
        RoomManagerScript roomManager = managers.AddComponent<RoomManagerScript>();
        roomManager.roomPrefab = room;
        if (rooms > 0)
        {
            roomManager.spawnRooms = true;
            roomManager.amountToLoop = rooms;
        }
        managers.AddComponent<MapManagerScript>();
        // Only this copy is in the scene. The wall, hallway, room and managers made above stay
        // prefabs, so none of them runs or collides.
        Object.Instantiate(managers, new Vector3(), Quaternion.identity);
    }

    public static void Main(string[] args)
    {
        int rooms = args.Length > 0 ? int.Parse(args[0]) : 0;
        // Kept as a closure so that every LoadScene(0), a restart included, builds the same scene
        // anew.
        Engine.scene0 = () => BuildScene(rooms);
        SceneManager.LoadScene(0);
        while (true)
        {
            // Long enough for every room and hallway to be made
            Engine.Play(1 + rooms / 30f);
            System.Console.Write(Engine.View());
            // ReadLine gives null at the end of input, which ends the loop.
            if (System.Console.ReadLine() == null)
            {
                break;
            }
            Object.FindObjectOfType<MapManagerScript>().RestartScene();
        }
    }
}
