/*
 * Builds a waypoint graph from this object's child Waypoints and answers route queries through
 * static methods backed by one instance set in Awake. Start records each waypoint's next, left and
 * right links as edges of weight 1. ShortestPath runs Dijkstra's algorithm and returns the route
 * ordered from finish back to start, which DrawPath renders as a minimap line with the destination
 * icon at its first entry, summing its length into totalDistance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RouteCalculator : MonoBehaviour
{

    public LayerMask layer;
    public Material material;
    public Transform destinationMapIcon;

    /// <summary>
    /// Last instance to wake; all static methods read through it, so they need a RouteCalculator in
    /// the scene after its Awake.
    /// </summary>
    static RouteCalculator instance;
    /// <summary>
    /// Adjacency map from each waypoint to its neighbors and edge weights, or to null when it has
    /// no outgoing links.
    /// </summary>
    Dictionary<Waypoint, Dictionary<Waypoint, int>> vertices = new Dictionary<Waypoint, Dictionary<Waypoint, int>>();
    GameObject gameObjectLineRenderer;

    public static float totalDistance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        foreach (Transform child in transform)
        {
            Waypoint waypoint = child.GetComponent<Waypoint>();
            Dictionary<Waypoint, int> dictionaryOfWaypoints = null;
            // right is tested through Unity's object-to-bool conversion, which reads as the null
            // checks on the other two.
            if (waypoint.next != null || waypoint.left != null || waypoint.right)
            {
                dictionaryOfWaypoints = new Dictionary<Waypoint, int>();

                if (waypoint.next != null)
                {
                    // Dictionary.Add throws on a repeated key, so next, left and right must be
                    // distinct waypoints.
                    dictionaryOfWaypoints.Add(waypoint.next, 1);
                }
                if (waypoint.left != null)
                {
                    dictionaryOfWaypoints.Add(waypoint.left, 1);
                }
                if (waypoint.right != null)
                {
                    dictionaryOfWaypoints.Add(waypoint.right, 1);
                }
            }
            vertices.Add(waypoint, dictionaryOfWaypoints);
        }

    }

    public static List<Waypoint> ShortestPath(Waypoint start, Waypoint finish)
    {
        var previous = new Dictionary<Waypoint, Waypoint>();
        var distances = new Dictionary<Waypoint, int>();
        var nodes = new List<Waypoint>();
        List<Waypoint> path = null;

        // Every neighbor must itself be a child waypoint, since distances only has keys for the
        // vertices added here.
        foreach (var vertex in instance.vertices)
        {
            if (vertex.Key == start)
            {
                distances[vertex.Key] = 0;
            }
            else
            {
                distances[vertex.Key] = int.MaxValue;
            }

            nodes.Add(vertex.Key);
        }

        while (nodes.Count != 0)
        {
            // Re-sorting each round picks the closest unvisited node; the subtraction cannot
            // overflow because all distances lie between 0 and int.MaxValue.
            nodes.Sort((x, y) => distances[x] - distances[y]);

            var smallest = nodes[0];
            nodes.Remove(smallest);

            if (smallest == finish)
            {
                // Walks previous links back from finish, so the list runs finish first and start,
                // which has no predecessor, is appended after the loop. Example: A to B to C gives
                // C, B, A; start equal to finish gives just start.
                path = new List<Waypoint>();
                while (previous.ContainsKey(smallest))
                {
                    path.Add(smallest);
                    smallest = previous[smallest];
                }
                break;
            }

            // All remaining nodes are unreachable, so finish is too and null is returned; this
            // also keeps alt below from adding to int.MaxValue.
            if (distances[smallest] == int.MaxValue)
            {
                break;
            }

            if (instance.vertices[smallest] != null)
            {
                foreach (var neighbor in instance.vertices[smallest])
                {
                    var alt = distances[smallest] + neighbor.Value;
                    if (alt < distances[neighbor.Key])
                    {
                        distances[neighbor.Key] = alt;
                        previous[neighbor.Key] = smallest;
                    }
                }
            }
        }
        if(path != null) path.Add(start);

        return path;
    }

    /// <summary>
    /// Linear scan over all child waypoints, skipping those in listOfDeadStart; returns null when
    /// every one is excluded.
    /// </summary>
    public static Waypoint GetNearestWaypoint(Vector3 referencePosition, List<Waypoint> listOfDeadStart)
    {
        float minimumDistance = float.MaxValue;
        Waypoint nearestWaypoint = null;
        foreach (Transform child in instance.transform)
        {
            Waypoint waypoint = child.GetComponent<Waypoint>();  

                if (listOfDeadStart.IndexOf(waypoint) < 0)
                {
      
                    float distance = Vector3.Distance(referencePosition, waypoint.transform.position);
                    if(minimumDistance > distance)
                    {
                        minimumDistance = distance;
                        nearestWaypoint = waypoint;
                    }
                }
        }
        return nearestWaypoint;
    }

    public static void HidePath()
    {
        if (instance.gameObjectLineRenderer != null)
        {
            Destroy(instance.gameObjectLineRenderer);
            instance.gameObjectLineRenderer = null;
        }
    }

    public static void DrawPath(List<Waypoint> listOfWaypoint)
    {
        if (instance.gameObjectLineRenderer != null)
        {
            Destroy(instance.gameObjectLineRenderer);
        }
        // totalDistance is reset on each draw and summed from true 3D positions, while the drawn
        // points are flattened.
        totalDistance = 0;
        instance.gameObjectLineRenderer = new GameObject("LineRenderer");
        LineRenderer lineRenderer = instance.gameObjectLineRenderer.AddComponent<LineRenderer>();
        // The line sits on the Minimap layer at height -80 and the icon at -70, ten units higher.
        lineRenderer.gameObject.layer = LayerMask.NameToLayer("Minimap");
        lineRenderer.material = instance.material;
        lineRenderer.startWidth = 10;
        lineRenderer.endWidth = 10;
        lineRenderer.numPositions = listOfWaypoint.Count;
        // Index 0 is the destination because ShortestPath orders routes finish first; the list
        // needs at least one waypoint.
        Vector3 destinationPoint = listOfWaypoint[0].transform.position;
        destinationPoint.y = -70;
        instance.destinationMapIcon.transform.position = destinationPoint;


        for (int i = 0; i < listOfWaypoint.Count; i++)
        {
            Vector3 point = listOfWaypoint[i].transform.position;
            point.y = -80;
            lineRenderer.SetPosition(i, point);

            if (i < listOfWaypoint.Count - 1)
            {
                totalDistance += Vector3.Distance(listOfWaypoint[i].transform.position, listOfWaypoint[i + 1].transform.position);
            }
        }
    }

}
