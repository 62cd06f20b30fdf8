/*
 * Drives a CharacterController to one goal through a NavTree_F3 built from navObject's wall
 * polygon and waypoints. Start_ sets up the tree and a marker sphere and schedules a single goal
 * check one second later. Update accepts the goal only if the wall polygon contains it, and
 * otherwise raises isNav, which NavOver consumes.
 */
using UnityEngine;

public class AutoNav_F3 : MonoBehaviour
{
    public NavObject_F3 navObject;
    public CharacterController controller;

    GameObject mousePoint;
    Vector3 target;

    public Vector3 targetPos;
    private bool isMove;

    NavTree_F3 navTree;

    public bool isNav = false;

    /// <summary>
    /// Not a Unity message, so a caller must run it before Update reaches navTree and target.
    /// </summary>
    public void Start_()
    {
        navTree = new NavTree_F3(navObject.m_obstacleWall.obstacle_point, navObject.m_Nav_Point.m_navPoint);

        mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        mousePoint.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        // targetPos is read as a local position under this object's parent, and reparenting then
        // keeps the world position, which leaves targetPos in world space. For example, an
        // unrotated, unscaled parent at (10,0,0) maps (1,0,2) to (11,0,2).
        mousePoint.transform.SetParent(transform.parent);
        mousePoint.transform.localPosition = targetPos;
        mousePoint.transform.SetParent(GameObject.Find("TargetParent").transform);
        targetPos = mousePoint.transform.position;
        target = transform.position;
        Invoke("ChangeIsMove", 1f);
    }

    void ChangeIsMove()
    {
        isMove = true;
    }

    void Update()
    {
        if (Vector3.Distance(target, transform.position) > 0.1f)
        {
            //移动
            navTree.UpdateNavTree(transform.position);
            // The normalized direction times deltaTime times 6 gives a speed of 6 units per second
            // toward the tree's next point.
            controller.Move((navTree.nextPoint - transform.position).normalized * Time.deltaTime * 6);
        }

        if (isMove)
        {
            // Clearing the flag at once makes the containment check run a single time per
            // ChangeIsMove.
            isMove = false;
            if (Tools_F3.PolygonIsContainPoint(targetPos, navObject.m_obstacleWall.obstacle_point))
            {
                target = targetPos;
                mousePoint.transform.position = target;
                navTree.SetTargetNode(target);
            }
            else
            {
                isNav = true;
                print("无法移动到该点！");
            }
        }

    }

    public void NavOver()
    {
        if (isNav)
        {
            GameController.instance.t++;
            isNav = false;
            AndroidJavaClass g = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject a = g.GetStatic<AndroidJavaObject>("currentActivity");
            a.Call("set_nav_can_close", true);
        }
    }
}
