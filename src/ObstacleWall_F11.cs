/*
 * Each time the component is enabled, it rebuilds obstacle_point from the world positions of the
 * children of the grandparent's "PointsWall" object. AutoNav_F11 uses these points, in child
 * order, as the wall outline.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleWall_F11 : MonoBehaviour {
	private Transform[] obstacle_tran;
	public List<Vector3> obstacle_point;
	private Transform PointsWall;
	private void OnEnable(){
		// Find returns null when no such child exists, and the next line then throws.
		PointsWall = transform.parent.parent.Find ("PointsWall");
		obstacle_tran = new Transform[PointsWall.childCount];
		for (int i = 0; i < PointsWall.childCount; i++) {
			obstacle_tran [i] = PointsWall.GetChild (i);
		}
		obstacle_point = new List<Vector3> ();
		for (int i = 0; i < obstacle_tran.Length; i++) {
			obstacle_point.Add (obstacle_tran [i].position);
		}
	}
}
