/*
 * Steers the CharacterController toward a target point by asking NavTree_F6 for the next waypoint
 * every frame. The graph comes from navObject's wall and nav point lists. Start_ must be called
 * before Update, because it creates navTree and the marker sphere and converts targetPos to world
 * space. A second later isMove is set, and the following Update either accepts targetPos, when it
 * lies inside the wall polygon, or flags isNav. That flag is what NavOver needs before it bumps
 * the counter and informs the Android activity.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 自动寻路
/// </summary>
public class AutoNav_F6 : MonoBehaviour {
    /// <summary>
    /// 导航物体
    /// </summary>
    public NavObject_F6 navObject;
    /// <summary>
    /// 该物体的CharacterController
    /// </summary>
    public CharacterController controller;
    /// <summary>
    /// 该物体正要前往的点（用于测试时用！
    /// </summary>
    private GameObject mousePoint;
    /// <summary>
    /// 该物体正要前往的点
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// 自动导航
    /// </summary>
    public Vector3 targetPos;

    /// <summary>
    /// 该点是否允许走向该点
    /// </summary>
    private bool isMove;
    /// <summary>
    /// 构建的导航树
    /// </summary>
    private NavTree_F6 navTree;
    /// <summary>
    /// 是否可以寻路
    /// </summary>
    public bool isNav = false;

    // Use this for initialization
    public void Start_()
    {
        //构建导航图
        navTree = new NavTree_F6(navObject.m_obstacleWall.obstacle_point, navObject.m_Nav_Point.m_navPoint);

        mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        mousePoint.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        mousePoint.transform.SetParent(this.transform.parent);
        // Setting localPosition under the parent and then reparenting with world position kept
        // makes the read-back on the next lines a parent-local to world conversion of targetPos.
        mousePoint.transform.localPosition = targetPos;
        mousePoint.transform.SetParent(GameObject.Find("TargetParent").transform);
        targetPos = mousePoint.transform.position;
        // With target equal to the current position, Update's distance test fails, so the object
        // stays put until a target is accepted.
        target = this.transform.position;

        Invoke("ChangeIsMove", 1.0f);
    }

    private void ChangeIsMove()
    {
        isMove = true;
    }

    // Update is called once per frame
    void Update ()
    {
        // Movement stops once within 0.1 units of target; each frame moves 6 * deltaTime along the
        // unit direction to nextPoint, e.g. 0.12 units at deltaTime 0.02.
        if (Vector3.Distance(target, this.transform.position) > 0.1f)
        {
            navTree.UpdateNavTree(this.transform.position);
            controller.Move((navTree.nextPoint - this.transform.position).normalized * Time.deltaTime * 6);//6是移动速度
        }
        if (isMove)
        {
            // Reset before the check so one ChangeIsMove call leads to one validation only.
            isMove = false;
            if (Tools_F6.PolygonIsContainPoint(targetPos, navObject.m_obstacleWall.obstacle_point))
            {
                target = targetPos;
                mousePoint.transform.position = target;
                navTree.SetTargetNode(target);
            }
            else
            {
                print("无法移动到该点！");
                // In this class isNav becomes true only on this branch, so NavOver does work only
                // after a rejected target.
                isNav = true;
            }
        }
    }

    /// <summary>
    /// 寻路完成回调
    /// </summary>
    public void NavOver()
    {
        if (isNav)
        {
            // Clearing isNav makes later NavOver calls no-ops until another rejection; the Java
            // method set_nav_can_close is then called with true on the current activity.
            GameController.instance.t++;
            isNav = false;
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call("set_nav_can_close", true);
        }
    }
}
