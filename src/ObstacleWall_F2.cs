/*
 * Each time it is enabled, rebuilds obstacle_point from the world positions of the children under
 * the grandparent's PointsWall, kept in child order. Polygon tests treat that order as the vertex
 * order, with an edge from each point to the next and from the last back to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleWall_F2 : MonoBehaviour
{
    private Transform[] obstacle_tran;
    public List<Vector3> obstacle_point;
    private Transform pointsWall;
    void OnEnable()
    {
        pointsWall = transform.parent.parent.Find("PointsWall");
        obstacle_tran = new Transform[pointsWall.childCount];
        for (int i = 0; i < pointsWall.childCount; i++)
        {
            obstacle_tran[i] = pointsWall.GetChild(i);
        }
        obstacle_point = new List<Vector3>();
        for (int i = 0; i < obstacle_tran.Length; i++)
        {
            obstacle_point.Add(obstacle_tran[i].position);
        }
    }
}
