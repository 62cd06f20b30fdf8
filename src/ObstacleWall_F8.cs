/*
 * On each enable, copies the world positions of the grandparent's PointsWall children into
 * obstacle_point, in child order; AutoNav_F8 uses it as the polygon for target checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleWall_F8 : MonoBehaviour {

	Transform[] obstacle_tran ;
	public List<Vector3> obstacle_point ;

	Transform pointsWall ;

	void OnEnable(){
		pointsWall = transform.parent.parent.Find ("PointsWall");

		obstacle_tran = new Transform[pointsWall.childCount ];
		for ( int i = 0; i < pointsWall.childCount; i ++ ) {
			obstacle_tran[i] = pointsWall.GetChild (i );
		}
		obstacle_point = new List<Vector3> ();
		for ( int i = 0; i < obstacle_tran.Length; i ++ ) {
			obstacle_point.Add (obstacle_tran [i].position );
		}
	}
}
