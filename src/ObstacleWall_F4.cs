/*
 * On every enable, collects the world positions of the children of a PointsWall transform under
 * this object's grandparent into obstacle_point. Child order becomes polygon vertex order, because
 * the polygon tests in Tools_F4 join each point to the next and the last back to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleWall_F4 : MonoBehaviour {
    /// <summary>
    /// 障碍物点
    /// </summary>
    private Transform[] obstacle_tran;
    /// <summary>
    /// 障碍物坐标
    /// </summary>
    public List<Vector3> obstacle_point;
    /// <summary>
    /// PointsWall的坐标
    /// </summary>
    private Transform pointsWall;

    /// <summary>
    /// 在运行时获取所有障碍物信息
    /// </summary>
    private void OnEnable()
    {
        // Requires a PointsWall child on the grandparent; the positions are copied as values, so
        // later moves of the children go unseen until the component is enabled again.
        pointsWall = this.transform.parent.parent.Find("PointsWall");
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
