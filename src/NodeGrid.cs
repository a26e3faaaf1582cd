using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays walkable nodes over the floor and walks its agent along the shortest path to a target.
/// </summary>
public class NodeGrid : MonoBehaviour
{
    public class Node
    {
        public Vector2 m_position;
        public bool m_walkable;
        // Indexed by (int)Direction; null past the edge of the grid.
        public Node[] m_neighbours = new Node[8];
    }

    Node[,] m_nodes;
    Vector2 m_origin;
    Vector2 m_spacing;
    GameObject m_agent;
    GameObject m_target;

    /// <summary>
    /// The agent's collider size spaces the nodes. Walls of either kind and the border block them.
    /// </summary>
    public void Initialize(GameObject agent)
    {
        m_agent = agent;
        m_spacing = agent.GetComponent<Collider2D>().bounds.size;
        Bounds floor = GetComponent<SpriteRenderer>().bounds;
        m_origin = floor.min;
        int mask = 1 << LayerMask.NameToLayer("Visible Wall Layer") | 1 << LayerMask.NameToLayer("Invisible Wall Layer") | 1 << LayerMask.NameToLayer("Default");
        m_nodes = new Node[(int)(floor.size.x / m_spacing.x), (int)(floor.size.y / m_spacing.y)];
        for (int x = 0; x < m_nodes.GetLength(0); x++)
        {
            for (int y = 0; y < m_nodes.GetLength(1); y++)
            {
                Node node = new Node();
                node.m_position = m_origin + new Vector2((x + 0.5f) * m_spacing.x, (y + 0.5f) * m_spacing.y);
                // The waiting agent is not an obstacle.
                Collider2D blocker = Physics2D.OverlapBox(node.m_position, m_spacing, 0f, mask);
                node.m_walkable = blocker == null || blocker.gameObject == agent;
                m_nodes[x, y] = node;
            }
        }
        foreach (Node node in m_nodes)
        {
            Link(node);
        }
    }

    void Link(Node node)
    {
        int x = (int)((node.m_position.x - m_origin.x) / m_spacing.x);
        int y = (int)((node.m_position.y - m_origin.y) / m_spacing.y);
        node.m_neighbours[(int)Direction.Right] = At(x + 1, y);
        node.m_neighbours[(int)Direction.Left] = At(x - 1, y);
        node.m_neighbours[(int)Direction.Top] = At(x, y + 1);
        node.m_neighbours[(int)Direction.Bottom] = At(x, y - 1);
        node.m_neighbours[(int)Direction.BottomLeft] = At(x - 1, y - 1);
        node.m_neighbours[(int)Direction.BottomRight] = At(x + 1, y - 1);
        node.m_neighbours[(int)Direction.TopLeft] = At(x - 1, y + 1);
        node.m_neighbours[(int)Direction.TopRight] = At(x + 1, y + 1);
    }

    Node At(int x, int y)
    {
        if (x < 0 || y < 0 || x >= m_nodes.GetLength(0) || y >= m_nodes.GetLength(1))
        {
            return null;
        }
        return m_nodes[x, y];
    }

    public Node NodeAt(Vector2 position)
    {
        int x = (int)((position.x - m_origin.x) / m_spacing.x);
        int y = (int)((position.y - m_origin.y) / m_spacing.y);
        return At(System.Math.Clamp(x, 0, m_nodes.GetLength(0) - 1), System.Math.Clamp(y, 0, m_nodes.GetLength(1) - 1));
    }

    public void StartChase(GameObject agent, GameObject target)
    {
        m_agent = agent;
        m_target = target;
        agent.SendMessage("SetColor", target.GetComponent<PlayerController>().m_colorVisible);
    }

    void Update()
    {
        if (m_agent == null || m_target == null)
        {
            m_target = null;
            return;
        }
        List<Node> path = FindPath(NodeAt(m_agent.transform.position), NodeAt(m_target.transform.position));
        if (path == null)
        {
            return;
        }
        // On the target's node the agent goes straight at the target.
        Vector2 next = path.Count > 1 ? path[1].m_position : (Vector2)m_target.transform.position;
        m_agent.GetComponent<PathfindingAgent>().MoveTowards(next, Time.deltaTime);
    }

    /// <summary>
    /// The shortest walkable path from start to goal, both included, or null when there is none.
    /// A diagonal step may not cut the corner of a blocked node.
    /// </summary>
    public List<Node> FindPath(Node start, Node goal)
    {
        Dictionary<Node, float> cost = new Dictionary<Node, float>();
        Dictionary<Node, Node> cameFrom = new Dictionary<Node, Node>();
        PriorityQueue<Node, float> open = new PriorityQueue<Node, float>();
        cost[start] = 0f;
        open.Enqueue(start, 0f);
        while (open.TryDequeue(out Node node, out float nodeCost))
        {
            if (node == goal)
            {
                List<Node> path = new List<Node>();
                for (Node n = goal; n != null; n = cameFrom.GetValueOrDefault(n))
                {
                    path.Insert(0, n);
                }
                return path;
            }
            if (nodeCost > cost[node])
            {
                continue;
            }
            for (int d = 0; d < 8; d++)
            {
                Node next = node.m_neighbours[d];
                bool diagonal = d >= (int)Direction.BottomLeft;
                if (next == null || !(next.m_walkable || next == goal) || (diagonal && CutsCorner(node, (Direction)d)))
                {
                    continue;
                }
                float nextCost = cost[node] + (diagonal ? 1.4142f : 1f);
                if (!cost.ContainsKey(next) || nextCost < cost[next])
                {
                    cost[next] = nextCost;
                    cameFrom[next] = node;
                    open.Enqueue(next, nextCost);
                }
            }
        }
        return null;
    }

    bool CutsCorner(Node node, Direction d)
    {
        Direction vertical = d == Direction.BottomLeft || d == Direction.BottomRight ? Direction.Bottom : Direction.Top;
        Direction horizontal = d == Direction.BottomLeft || d == Direction.TopLeft ? Direction.Left : Direction.Right;
        return !node.m_neighbours[(int)vertical].m_walkable || !node.m_neighbours[(int)horizontal].m_walkable;
    }
}
