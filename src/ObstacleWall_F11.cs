using System.Collections.Generic;
using UnityEngine;

public class ObstacleWall_F11 : MonoBehaviour
{
    private Transform[] obstacle_tran;
    public List<Vector3> obstacle_point;
    private Transform pointsWall;

    /// <summary>
    /// Snapshots the world positions of the PointsWall children under the grandparent once per
    /// enable, in child order; consecutive entries form the outline's edges.
    /// </summary>
    void OnEnable()
    {
        pointsWall = transform.parent.parent.Find("PointsWall");
        obstacle_tran = new Transform[pointsWall.childCount];
        for (int i = 0; i < pointsWall.childCount; i++)
        {
            obstacle_tran[i] = pointsWall.GetChild(i);
        }

        obstacle_point = new List<Vector3>();
        for (int j = 0; j < obstacle_tran.Length; j++)
        {
            obstacle_point.Add(obstacle_tran[j].position);
        }
    }
}
