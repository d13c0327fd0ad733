using UnityEngine;

// One point of a LocalLineRenderer's line: a child object whose position is a vertex of the line.
// id is the vertex's index along the line, kept by LocalLineRenderer as points are added or removed.
public class Landmark : MonoBehaviour
{
    public int id;
}
