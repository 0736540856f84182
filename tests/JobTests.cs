using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, which share the engine's static scene, run one at a time
public class JobTests
{
    /// <summary>
    /// Seeding before the scene is built fixes every later Random.Range call, so one seed always
    /// gives the same map.
    /// </summary>
    static void Load(int rooms, int seed)
    {
        Random.InitState(seed);
        Engine.scene0 = () => Program.BuildScene(rooms);
        SceneManager.LoadScene(0);
    }

    static List<RoomScript> Rooms()
    {
        // The 40 by 40 box around the origin reaches past the view's whole area, so it finds every
        // room near the map.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(new Vector2(), new Vector2(40, 40), 0f);
        return colliders.Select(c => c.GetComponent<RoomScript>()).Where(r => r != null).ToList();
    }

    static int Walls(Vector2 center, float side)
    {
        // Each wall box is 1 by 1, so a wall is counted when its centre lies within (side + 1) / 2
        // of the centre on both axes.
        return Physics2D.OverlapBoxAll(center, new Vector2(side, side), 0f).Count(c => c.tag == "WallObject");
    }

    // Walls on every cell of the ring around the room and none inside it
    static void AssertRinged(RoomScript room)
    {
        // For size 4 the ring is 6 by 6 cells less the 4 by 4 inside, 4 * 5 = 20. The 5.8 query
        // reaches centres within 3.4 of the room's centre, and the 3.8 query only those within
        // 2.4.
        Assert.Equal(4 * (room.size + 1), Walls(room.transform.position, room.size + 1.8f));
        Assert.Equal(0, Walls(room.transform.position, room.size - 0.2f));
    }

    [Fact]
    public void OneRoomNearTheBottomRight()
    {
        Load(0, 1);
        Engine.Play(1);
        RoomScript room = Assert.Single(Rooms());
        Assert.InRange(room.size, 4, 5);
        Assert.InRange(room.transform.position.x, 8, 10.5f);
        Assert.InRange(room.transform.position.y, -8, -5.5f);
        AssertRinged(room);
    }

    [Fact]
    public void ManyRoomsDoNotOverlap()
    {
        Load(40, 4);
        Engine.Play(1.4f);
        List<RoomScript> rooms = Rooms();
        Assert.True(rooms.Count > 4);
        foreach (RoomScript room in rooms)
        {
            Assert.InRange(room.size, 3, 8);
            AssertRinged(room);
            foreach (RoomScript other in rooms)
            {
                // Apart by at least both rings' half widths on one axis
                float apart = (room.size + other.size) / 2 + 2;
                Vector3 offset = room.transform.position - other.transform.position;
                Assert.True(room == other || Mathf.Abs(offset.x) >= apart || Mathf.Abs(offset.y) >= apart);
            }
        }
    }

    [Fact]
    public void HallwayJoinsNeighboursInTheSameRows()
    {
        Load(40, 4);
        Engine.Play(3);
        HallwayScript hallway = Object.FindObjectOfType<HallwayScript>();
        Vector2 start = hallway.startPos;
        Vector2 end = hallway.endPos;
        // The half-unit squares just inside each end must be open, while each cell one row above
        // and one row below the run between them must hold a wall.
        Assert.Equal(0, Walls(new Vector2(start.x + 0.5f, start.y), 0.5f));
        Assert.Equal(0, Walls(new Vector2(end.x - 0.5f, end.y), 0.5f));
        for (float x = start.x + 1.5f; x < end.x - 1; x++)
        {
            Assert.NotEqual(0, Walls(new Vector2(x, start.y + 1), 0.5f));
            Assert.NotEqual(0, Walls(new Vector2(x, start.y - 1), 0.5f));
        }
        List<Vector4> pairs = Object.FindObjectOfType<RoomManagerScript>().horizontalConnect;
        // Each pair is reduced to x, y and its z and w in order, so a pair listed twice in either
        // direction shrinks the Distinct count.
        Assert.Equal(pairs.Count, pairs.Select(p => (p.x, p.y, Mathf.Min(p.z, p.w), Mathf.Max(p.z, p.w))).Distinct().Count());
    }

    [Fact]
    public void RestartMakesANewMap()
    {
        Load(0, 1);
        Engine.Play(1);
        RoomScript old = Object.FindObjectOfType<RoomScript>();
        Object.FindObjectOfType<MapManagerScript>().RestartScene();
        Engine.Play(1);
        RoomScript room = Assert.Single(Rooms());
        Assert.NotSame(old, room);
        // With a single room, every wall in the 40-unit box must belong to its ring, so no wall of
        // the first map may remain.
        Assert.Equal(4 * (room.size + 1), Walls(new Vector2(), 40));
    }

    [Fact]
    public void ViewShowsTheMatBoundsAndTheSpawnBox()
    {
        Load(0, 1);
        Engine.Play(1);
        string view = Engine.View();
        string[] rows = view.Split('\n');
        // Row 3 is y = 11 and columns 3 to 29 are x = -13 to 13, so the top edge of the bounds
        // covers 27 cells. The loop then checks the left edge from y = 11 down to y = -11.
        Assert.Equal(new string('#', 27), rows[14 - 11].Substring(3, 27));
        for (int row = 14 - 11; row <= 14 + 11; row++)
        {
            Assert.Equal('#', rows[row][16 - 13]);
        }
        // The spawn box; the room's walls cover two of its sides
        Assert.Contains(new string('*', Object.FindObjectOfType<RoomManagerScript>().roomSize + 3), view);
    }

    [Fact]
    public void CrowdedSpotShrinksTheRoomOrSkipsIt()
    {
        Load(0, 1);
        Engine.Play(1);
        RoomManagerScript manager = Object.FindObjectOfType<RoomManagerScript>();
        RoomScript first = Object.FindObjectOfType<RoomScript>();
        manager.roomSize = 8;
        manager.StartCoroutine("SpawnRoom");
        // Exactly one room is still found, so the 8-wide room requested at the first room's spot
        // was not made.
        Engine.Play(0.1f);
        Assert.Single(Rooms());
        manager.roomSpawnPoint.x -= 8;
        manager.StartCoroutine("SpawnRoom");
        Engine.Play(0.1f);
        // After the move of 8 units left, exactly one room other than the first must exist, and
        // its size must stay below the 8 that was asked for.
        Assert.InRange(Assert.Single(Rooms(), r => r != first).size, 4, 7);
    }
}
