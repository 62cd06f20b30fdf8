/*
 * Moves a CharacterController along a path from a NavTree_F1 built from the obstacle polygon and
 * nav points, toward one target that is set one second after Start_ runs. Start_ has to be called
 * explicitly before Update runs, because Update uses navTree without a null check.
 */
using UnityEngine;
using LitJson;

public class AutoNav_F1 : MonoBehaviour {
	//两个脚本 一个是连线点 一个是障碍物
	public NavObject_F1 navObject;
	public CharacterController controller;
	private GameObject mousePoint;
	private Vector3 target;
	public Vector3 targetPos;
	private bool isMove;
	private NavTree_F1 navTree;
	public bool isNav = false;
	// Use this for initialization
	public void Start_ () {
		navTree = new NavTree_F1 (navObject.m_obstacleWall.obstacle_point, navObject.m_Nav_Point.m_navPoint);
		mousePoint = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		mousePoint.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
		mousePoint.transform.SetParent (transform.parent);
		mousePoint.transform.localPosition = targetPos;
		// The marker is first placed at targetPos relative to this object's parent, then moved
		// under TargetParent with its world position kept, so targetPos becomes that world point.
		mousePoint.transform.SetParent (GameObject.Find ("TargetParent").transform);
		targetPos = mousePoint.transform.position;
		target = transform.position;
		Invoke ("ChangeIsMove",1f);
	}
	void ChangeIsMove()
	{
		isMove = true;
	}
	// Update is called once per frame
	void Update () {
		// Steps toward navTree.nextPoint at 6 units per second until within 0.1 of target; target
		// starts at the current position, so nothing moves before a target is set.
		if (Vector3.Distance (target, transform.position) > 0.1f) {
			navTree.UpdateNavTree (transform.position);
			controller.Move ((navTree.nextPoint - transform.position).normalized * Time.deltaTime * 6);
		}
		if (isMove) {
			isMove = false;
			if (Tools_F1.PolygonIsContainPoint (targetPos, navObject.m_obstacleWall.obstacle_point)) {
				target = targetPos;
				mousePoint.transform.position = target;
				//为A*算法构造树
				navTree.SetTargetNode (target);
			} else {
				print ("无法移动到该点！");
				isNav = true;
			}
		}

	}
	public void NavOver()
	{
		if (isNav) {
			GameController.instance.t++;
			isNav = false;
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("set_nav_can_close",true);
		}
	}
}
