/*
 * Moves this object's CharacterController toward a chosen point by asking a nav graph for the next
 * waypoint each frame. The graph is built from the wall and nav point lists on navObject. Update
 * reads navTree, which only Start_ creates, so Start_ must run first; Start_ also turns targetPos
 * into world space. One second later isMove is raised, and the next Update consumes it once:
 * targetPos is accepted only if it lies inside the wall polygon. Otherwise isNav is set, so
 * NavOver can later bump the game counter and notify the Android activity.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 自动寻路
/// </summary>
public class AutoNav_F5 : MonoBehaviour {
    /// <summary>
    /// 导航物体
    /// </summary>
    public NavObject_F5 navObject;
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
    /// 当玩家第一次触碰到走动的界面是 变化该值！
    /// 如果玩家没有点击移动按钮的等待状态！此时该无效！
    /// </summary>
    private bool isMove;
    /// <summary>
    /// 构建的导航树
    /// 不不不！是导航图？跳起来打我啊！
    /// </summary>
    private NavTree_F5 navTree;

    public bool isNav = false;

    // Use this for initialization
    public void Start_()
    {
        //构建导航图
        navTree = new NavTree_F5(navObject.m_obstacleWall.obstacle_point, navObject.m_Nav_Point.m_navPoint);

        mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        mousePoint.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        mousePoint.transform.SetParent(this.transform.parent);
        // The marker is placed at targetPos in the parent's local space, then moved under
        // TargetParent keeping its world position, so reading position back turns targetPos into
        // world coordinates.
        mousePoint.transform.localPosition = targetPos;
        mousePoint.transform.SetParent(GameObject.Find("TargetParent").transform);
        targetPos = mousePoint.transform.position;
        // Starting target at the current position keeps the distance check in Update under 0.1, so
        // nothing moves until a target is accepted.
        target = this.transform.position;

        // The one-second delay defers the target check to a later Update call.
        Invoke("ChangeIsMove", 1.0f);
    }

    private void ChangeIsMove()
    {
        isMove = true;
    }

    // Update is called once per frame
    void Update ()
    {
        // Steps toward nextPoint at 6 units per second along a unit direction, so the step does
        // not depend on how far nextPoint is; with deltaTime 0.02 each step is 0.12 units.
        if (Vector3.Distance(target, this.transform.position) > 0.1f)
        {
            navTree.UpdateNavTree(this.transform.position); //不断更新当前状态
            controller.Move((navTree.nextPoint - this.transform.position).normalized * Time.deltaTime * 6);//6是移动速度
        }
        if (isMove)//玩家触碰到屏幕走路后True 否则False
        {
            // Cleared first so each ChangeIsMove call triggers exactly one validation of
            // targetPos.
            isMove = false;
            if (Tools_F5.PolygonIsContainPoint(targetPos, navObject.m_obstacleWall.obstacle_point))//判断玩家点击的坐标是否有效
            {
                target = targetPos;//将当前坐标与目标坐标替换
                mousePoint.transform.position = target;//目标位置替换为玩家当前位置
                navTree.SetTargetNode(target);//刷新A*构建事务 看刷新一次
            }
            else
            {
                print("无法移动到该点！");
                // This is the only place in this class where isNav becomes true, so NavOver acts
                // only after a rejected target.
                isNav = true;

            }
        }
    }

    /// <summary>
    /// 【跳跳乐】寻路完成回调
    /// </summary>
    public void NavOver()
    {
        if (isNav)
        {
            // isNav is cleared so repeated NavOver calls raise t once per rejection; then
            // set_nav_can_close(true) is called on the current Android activity through
            // UnityPlayer.
            GameController.instance.t++;
            isNav = false;
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");

            obj.Call("set_nav_can_close", true);
        }
    }
}
