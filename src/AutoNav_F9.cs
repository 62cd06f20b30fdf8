/*
 * Moves this object's CharacterController toward a target through a NavTree_F9 built from the wall
 * polygon and the navigation points. Start_ is called from outside and must run before Update uses
 * the tree and the marker cube. A second later Update checks the target once. A target outside the
 * walls sets isNav instead, and NavOver then consumes it.
 */
using UnityEngine;

public class AutoNav_F9 : MonoBehaviour {

	public NavObject_F9 navObject ;

	public CharacterController controller ;

	GameObject mousePoint ;

	Vector3 target ;
	//测试导航

	public Vector3 targetPos ;

	bool isMove ;


	NavTree_F9 navTree ;

	public bool isNav ;
	public void Start_ () {

		navTree = new NavTree_F9 ( navObject.m_obstacleWall.obstacle_point ,navObject.m_Nav_Point.m_navPoint);
		mousePoint = GameObject.CreatePrimitive (PrimitiveType.Cube);
		mousePoint.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
		// Parenting to this object's parent first makes targetPos a local position in that space.
		// The later reparent keeps the world position, which is then read back into targetPos.
		mousePoint.transform.SetParent (transform.parent);
		mousePoint.transform.localPosition = targetPos;
		mousePoint.transform.SetParent (GameObject.Find ("TargetParent").transform);
		targetPos = mousePoint.transform.position ;
		target = transform.position;


		Invoke ("ChangeIsMove", 1f);
	}
	void ChangeIsMove(){
		isMove = true;
	}
	void Update () {
		
		//移动到target
		if (Vector3.Distance (target, transform.position) > 0.1f) {
			// Target starts at the current position, so nothing moves until a target is accepted.
			// Each frame steps toward the tree's next point at 6 units per second.
			navTree.UpdateNavTree (transform.position);
			controller.Move ((navTree.nextPoint - transform.position).normalized * Time.deltaTime * 6f);
		}

		if (isMove) {
			isMove = false;
			
			if (Tools_F9.PolygonIsContainPoint (targetPos , navObject.m_obstacleWall.obstacle_point)){
				target = targetPos;
				mousePoint.transform.position = target;
				navTree.SetTargetNode (target);
			} else {
				print ("无法移动到该点！");
				isNav = true ;
			}
		}
	}
	public void NavOver(){
		// NavOver does nothing unless a rejected target set isNav, so the counter increment and
		// the call into the Android activity happen once per rejection.
		if (isNav) {
			GameController.instance.t++;
			isNav = false;
			AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jObject = jClass.GetStatic<AndroidJavaObject>("currentActivity");
			jObject.Call ("set_nav_can_close" ,true);

		}

	}
}
