/*
 * Turns its child objects into a wire: Start collects the world positions of every descendant
 * except itself, creates a "wire" object with a WireDrawing under DrawingManager's wires, loads
 * the points into it and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class WireMaker : MonoBehaviour
{
    void Start()
    {
        var transforms = GetComponentsInChildren<Transform>();
        var positions = new List<Vector3>();
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i] != transform)
            {
                positions.Add(transforms[i].position);
            }
        }

        var child = new GameObject();
        var drawing = child.AddComponent<WireDrawing>();
        drawing.gameObject.name = "wire";
        drawing.transform.parent = DrawingManager.instance.wires.transform;
        drawing.LoadFromPointList(positions);
        Destroy(gameObject);
    }
}
