/*
 * Each enable fills m_navPoint with the world positions of the children of a PointsNav transform
 * under this object's grandparent. The list follows child order and replaces the previous one;
 * AutoNav_F5 passes it to NavTree_F5.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPoint_F5 : MonoBehaviour {
    /// <summary>
    /// 坐标
    /// </summary>
    private Transform[] points;
    /// <summary>
    /// 可到达的点坐标
    /// </summary>
    public List<Vector3> m_navPoint;
    /// <summary>
    /// NavPoints的坐标
    /// </summary>
    private Transform pointsNav;

    /// <summary>
    /// 在游戏界面运行时 初始化navPoint List内的所有可走的点坐标
    /// </summary>
    private void OnEnable()
    {
        // Transform.Find returns null when no PointsNav child exists, so the grandparent must have
        // one; positions are copied as values and do not follow later moves until the next enable.
        pointsNav = this.transform.parent.parent.Find("PointsNav");
        points = new Transform[pointsNav.childCount];
        for (int i = 0; i < pointsNav.childCount; i++)
        {
            points[i] = pointsNav.GetChild(i);
        }
        m_navPoint = new List<Vector3>();
        for (int i = 0; i < points.Length; i++)
        {
            m_navPoint.Add(points[i].position);
        }
    }
}
