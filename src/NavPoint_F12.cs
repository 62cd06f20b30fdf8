/*
 * On each enable, finds the child named PointsNav under the grandparent and copies its children's
 * world positions, in child order, into m_navPoint. Later movement of those children shows only
 * after the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavPoint_F12 : MonoBehaviour {
	private Transform[] points;
	public List<Vector3> m_navPoint;
	private Transform PointsNav;
	private void OnEnable(){
		PointsNav = transform.parent.parent.Find ("PointsNav");
		points = new Transform[PointsNav.childCount];
		for (int i = 0; i < PointsNav.childCount; i++) {
			points [i] = PointsNav.GetChild (i);
		}
		m_navPoint = new List<Vector3> ();
		for (int i = 0; i < points.Length; i++) {
			m_navPoint.Add (points [i].position);
		}
	}
}
