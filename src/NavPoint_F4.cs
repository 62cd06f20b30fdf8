/*
 * On enable, rebuilds m_navPoint as a new list of child world positions under the grandparent's
 * PointsNav object. It must run before the mover reads the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPoint_F4 : MonoBehaviour
{

    private Transform[] points;
    public List<Vector3> m_navPoint;
    private Transform pointsNav;
    void OnEnable()
    {
        pointsNav = transform.parent.parent.Find("PointsNav");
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
