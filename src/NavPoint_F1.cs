/*
 * Each time the component is enabled, collects the world positions of all children of the
 * grandparent's PointsNav object into m_navPoint, in child order.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavPoint_F1 : MonoBehaviour {
	Transform[] points;
	public List<Vector3> m_navPoint;

	private Transform pointsNav;
	// Use this for initialization
	void OnEnable () {
		pointsNav = transform.parent.parent.Find ("PointsNav");
		points = new Transform[pointsNav.childCount];
		for (int i = 0; i < pointsNav.childCount; i++) {
			points [i] = pointsNav.GetChild(i);
		}
		m_navPoint = new List<Vector3> ();
		for (int i = 0; i < points.Length; i++) {
			m_navPoint.Add (points[i].position);
		}
	}
}
