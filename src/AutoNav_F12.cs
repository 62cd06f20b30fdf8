/*
 * Moves a CharacterController to one goal point. Start_ builds a NavTree_F12 from the wall and
 * walkable point lists, and marks the goal with a small sphere. One second later, Update accepts
 * the goal if it lies inside the wall polygon. After that, each frame steps toward the tree's
 * nextPoint until the character is within 0.1 of the goal. A refused goal sets isNav, which
 * NavOver consumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoNav_F12 : MonoBehaviour {
	
	public NavObject_F12 navObject;
	public CharacterController controller;

	private GameObject mousePoint;
	private Vector3 target;
	public Vector3  targetPos;
	private bool isMove;
	private NavTree_F12 navTree;
	public bool isNav = false;
	public void Start_(){
		//障碍物区域
		List<Vector3> obstacle_area = navObject.m_obstacleWall.obstacle_point;
		//可走区域
		List<Vector3> nav_area = navObject.m_Nav_Point.m_navPoint;

		navTree = new NavTree_F12 (obstacle_area,nav_area);



		mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		mousePoint.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);


		mousePoint.transform.SetParent (transform.parent);
		mousePoint.transform.localPosition = targetPos;
		mousePoint.transform.SetParent (GameObject.Find ("TargetParent").transform);

		// SetParent keeps the world position, so targetPos now holds the goal in world space
		// rather than parent-local space.
		targetPos = mousePoint.transform.position;
		target = transform.position;
		Invoke ("ChangeIsMove",1f);
	}

	void ChangeIsMove(){
		isMove = true;
	}

	void Update () {
		//人物移动
		if(Vector3.Distance(target,transform.position)>0.1f){
			navTree.UpdateNavTree (transform.position);
			// The normalized direction is scaled to 6 units per second; at 60 fps each step is
			// about 0.1.
			controller.Move ((navTree.nextPoint-transform.position).normalized*Time.deltaTime*6);
		}
		if(isMove){
			
			isMove = false;

				if (Tools_F12.PolygonIsContainPoint (targetPos,navObject.m_obstacleWall.obstacle_point)) {
					target = targetPos;
					mousePoint.transform.position = target;
					navTree.SetTargetNode (target);
				} else {
					print ("无法移动到该点！");
					isNav = true;
				}
		}
	}

	public void NavOver(){
		if (isNav) {
			GameController.instance.t++;
			isNav = false;
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			jo.Call ("set_nav_can_close", true); 
		}
	}
}
