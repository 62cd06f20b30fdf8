/*
 * Each time the component is enabled, it rebuilds m_navPoint from the world positions of the
 * children of the grandparent's "PointsNav" object, in child order. AutoNav_F10 passes this list
 * to its nav tree.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPoint_F10 : MonoBehaviour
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

        // A new list is built, so references to the old one keep the old positions.
        m_navPoint = new List<Vector3>();
        for (int j = 0; j < points.Length; j++)
        {
            m_navPoint.Add(points[j].position);
        }
    }
}
