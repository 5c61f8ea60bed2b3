/*
 * Collects 2D points in the order they are appended, paired with a plain integer index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathData
{
    public int index;
    public List<Vector2> vertices = new List<Vector2>();

    public PathData()
    {
    }

    public void AddVector(Vector2 v2)
    {
        // Duplicates are kept.
        vertices.Add(v2);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
