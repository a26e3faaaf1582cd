/*
 * Checks the sheep, which a sheep pickup sends round the walls to freeze the enemy and which stops
 * bullets while it waits, and the path search on NodeGrid. The grid test builds a small floor far
 * from the arena, so only its own block can obstruct the nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ZleepTests
{
    /// <summary>
    /// True only when the object's centre is strictly inside a wall's bounds; touching an edge does
    /// not count.
    /// </summary>
    static bool InAWall(GameObject go)
    {
        Vector2 p = go.transform.position;
        foreach (WallController wall in Game.Find("walls").GetComponentsInChildren<WallController>())
        {
            Bounds b = wall.GetComponent<Collider2D>().bounds;
            if (p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y)
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void SheepGoesRoundTheWallsAndFreezesTheEnemy()
    {
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 15.1");
        GameObject sheep = GameObject.FindGameObjectWithTag("sheep");
        // Red waits below both bars, straight under the sheep.
        Game.Find("Red").transform.position = new Vector2(0f, -4f);
        Game.PutOn("Sheep Pickup", "Blue");
        PlayerController red = Game.Get<PlayerController>("Red");
        // At most 600 frames of 0.016 s, about 9.6 s, for the sheep to reach Red.
        for (int frame = 0; frame < 600 && !red.IsFrozen(); frame++)
        {
            Assert.False(InAWall(sheep));
            // By about 1.9 s the sheep wears its target's colour.
            if (frame == 120)
            {
                Assert.Equal(red.m_colorVisible, sheep.GetComponent<SpriteRenderer>().color);
            }
            Game.Run("wait 0.016");
        }
        Assert.True(red.IsFrozen());
        // Unity objects compare equal to null once destroyed, so this checks the sheep is gone.
        Assert.True(sheep == null);
        // While frozen, Red ignores its stick and shows two Freeze Z objects.
        Game.Run("axis GP2 Horizontal 1\nwait 1");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Freeze Z").Length);
        Assert.Equal(0f, Game.Find("Red").transform.position.x, 2);
        Game.Run("wait 2.7");
        Assert.False(red.IsFrozen());
        Assert.Empty(GameObject.FindGameObjectsWithTag("Freeze Z"));
        Assert.True(Game.Find("Red").transform.position.x > 0.1f);

        // With the last sheep gone, the next pellet makes a new one where it lay.
        Game.Run("axis GP2 Horizontal 0\nwait 12");
        Game.PutOn("Sheep Pickup", "Red");
        Assert.True(Vector2.Distance(Game.Find("Red").transform.position, GameObject.FindGameObjectWithTag("sheep").transform.position) < 0.3f);
    }

    [Fact]
    public void BulletsVanishOnTheWaitingSheep()
    {
        Game.Start("transition", false, "Microsoft Xbox", "Microsoft Xbox");
        Game.Run("wait 10.1");
        Game.PutOn("Ammo Pickup", "Blue");
        // Blue fires along y = 4 at the sheep waiting at (0, 4).
        Game.Find("Blue").transform.position = new Vector2(-2f, 4f);
        Game.Run("wait 0.05");
        Game.Tap("Joystick1Button0", 0.1f);
        Assert.NotNull(Game.Find("Blue_bullet"));
        Game.Run("wait 0.2");
        Assert.Null(Game.Find("Blue_bullet"));
        Assert.Equal(new Vector2(0f, 4f), (Vector2)GameObject.FindGameObjectWithTag("sheep").transform.position);
    }

    [Fact]
    public void PathGoesRoundABlockedNodeWithoutCuttingItsCorners()
    {
        Game.Start("transition");
        GameObject floor = new GameObject("small floor");
        floor.transform.position = new Vector2(100f, 100f);
        floor.AddComponent<SpriteRenderer>().sprite = new Sprite("small floor", new Vector2(3f, 3f));
        NodeGrid grid = floor.AddComponent<NodeGrid>();
        GameObject agent = new GameObject("agent");
        agent.transform.position = new Vector2(99f, 99f);
        agent.AddComponent<BoxCollider2D>();
        GameObject wall = new GameObject("block");
        wall.transform.position = new Vector2(100f, 100f);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        wall.layer = LayerMask.NameToLayer("Invisible Wall Layer");

        // Worked trace: nodes sit one unit apart at 99, 100 and 101, so the diagonal through (100,
        // 100) is blocked and a path such as (99,99), (100,99), (101,99), (101,100), (101,101)
        // takes five nodes.
        grid.Initialize(agent);
        List<NodeGrid.Node> path = grid.FindPath(grid.NodeAt(new Vector2(99f, 99f)), grid.NodeAt(new Vector2(101f, 101f)));
        // Removed before the assertions so a failure leaves nothing behind for later tests.
        Object.DestroyImmediate(floor);
        Object.DestroyImmediate(agent);
        Object.DestroyImmediate(wall);
        Assert.Equal(5, path.Count);
        Assert.DoesNotContain(path, n => n.m_position == new Vector2(100f, 100f));
        for (int i = 1; i < path.Count; i++)
        {
            // Every step is one unit, so no diagonal step cuts a corner of the blocked node, as
            // (100, 99) to (101, 100) would.
            Assert.Equal(1f, Vector2.Distance(path[i - 1].m_position, path[i].m_position), 3);
        }
        Assert.False(path[0].m_neighbours[(int)Direction.TopRight].m_walkable);
        // path[0] is the corner (99, 99), which has no neighbour outside the grid.
        Assert.Null(path[0].m_neighbours[(int)Direction.BottomLeft]);
    }
}
