/*
 * Each time this component is enabled, it copies the world positions of the children of PointsNav,
 * found under this transform's grandparent, into m_navPoint in child order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavPoint_F9 : MonoBehaviour {

	Transform[] points ;
	public List<Vector3> m_navPoint ;

	Transform pointsNav ;

	void OnEnable(){
		pointsNav = transform.parent.parent.Find ("PointsNav");

		points = new Transform[pointsNav.childCount ];
		for ( int i = 0; i < pointsNav.childCount; i ++ ) {
			points[i] = pointsNav.GetChild (i );
		}
		m_navPoint = new List<Vector3> ();
		for ( int i = 0; i < points.Length; i ++ ) {
			m_navPoint.Add (points [i].position );
		}
	}
}
