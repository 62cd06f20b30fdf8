/*
 * Moves a CharacterController through a NavTree_F7 built from the wall polygon and the nav points.
 * Start_ is not a Unity message, so other code has to call it. It places a marker sphere and
 * schedules a target check for one second later. A target inside the wall polygon goes to the
 * tree; otherwise isNav is set for NavOver.
 */
using UnityEngine;

public class AutoNav_F7 : MonoBehaviour {
	public NavObject_F7 navObject;

    public CharacterController controller;
    GameObject mousePoint;

	Vector3 target;
	public Vector3 targetPos;
	bool isMove;

	NavTree_F7 navTree;

	public bool isNav;
	// Use this for initialization
	public void Start_ () {
		navTree = new NavTree_F7(navObject.m_obstacleWall.obstacle_point , navObject.m_Nav_Point.m_navPoint);
        mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        mousePoint.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		mousePoint.transform.SetParent(transform.parent);
		mousePoint.transform.localPosition = targetPos;
		// SetParent keeps the world position, so targetPos, which was given in the local space of
		// this object's parent, is read back in world space on the next line; the scene needs an
		// object named TargetParent.
		mousePoint.transform.SetParent(GameObject.Find("TargetParent").transform);
		targetPos = mousePoint.transform.position;
		target = transform.position;
		Invoke("ChangeIsMove",1);
        
	}
	void ChangeIsMove() {
		isMove = true;
	}
	void Update () {

		// target starts at the current position, so nothing moves until a target is accepted;
		// after that the body steps toward navTree.nextPoint at six units per second until it is
		// within 0.1.
		if (Vector3.Distance(target , transform.position) > 0.1f) {
            navTree.UpdateNavTree(transform.position);
            controller.Move((navTree.nextPoint - transform.position).normalized * Time.deltaTime * 6);
        }
		if (isMove) {
			isMove = false;
			if (Tools_F7.PolygonIsContainPoint(targetPos, navObject.m_obstacleWall.obstacle_point)) {
				target = targetPos;
				mousePoint.transform.position = target;
				navTree.SetTargetNode(target);
			}
			else {
                print("无法移动到该点！");
                isNav = true;
            }
			
		}
	}
	public void NavOver () {
		if(isNav)
		{

			GameController.instance.t++;
			isNav = false;
			AndroidJavaClass _android_call_unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject _current_activity = _android_call_unity.GetStatic<AndroidJavaObject>("currentActivity");//Activity
			_current_activity.Call("set_nav_can_close", true);//调用 Activity 类里名为  set_nav_can_close 的方法
		}
	}
}
