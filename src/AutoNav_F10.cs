/*
 * Steers a CharacterController toward a chosen target inside the wall outline. Start_ builds the
 * NavTree_F10 from the scene's wall and nav points and places a marker sphere. One second later,
 * Update checks once whether targetPos lies inside the outline. A target inside is passed to the
 * tree and followed every frame. A target outside sets isNav, which NavOver acts on.
 */
using UnityEngine;
using System.Collections.Generic;


    public class AutoNav_F10 : MonoBehaviour
    {

        /// <summary>
        /// 挂载的场景
        /// </summary>
        public NavObject_F10 navObject;
        public CharacterController controller;

        private GameObject mousePoint;
        /// <summary>
        /// Start_ sets this to the current position, so nothing moves until a target is accepted.
        /// </summary>
        private Vector3 target;

        /// <summary>
        /// 当前点击的位置
        /// </summary>
        public Vector3 targetPos;

        /// <summary>
        /// This is a one-shot flag: the first Update that sees it clears it, so each set runs the
        /// target test once.
        /// </summary>
        private bool isMove;
        private NavTree_F10 navTree;
        public bool isNav;


        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Start_()
        {   // 1. 得到路障
            //创建导航树的实例
            navTree = new NavTree_F10(navObject.m_obstacleWall.obstacle_point, navObject.m_Nav_Point.m_navPoint);
            // 鼠标点击位置
            mousePoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);//创建一个小球，辅助显示点击的位置
            mousePoint.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            mousePoint.transform.SetParent(transform.parent);
            // The sphere is placed while still under transform.parent, so targetPos is read as
            // local to that parent. SetParent keeps the world position, and targetPos is then
            // overwritten with world coordinates.
            mousePoint.transform.localPosition = targetPos;
            mousePoint.transform.SetParent(GameObject.Find("TargetParent").transform);//这个目标点最终还是需要放到渲染到场景中去，不然目标点就碰到路障的碰撞体了
            targetPos = mousePoint.transform.position;
            target = transform.position;
            // ChangeIsMove is looked up by name, so renaming it breaks this delayed call.
            Invoke("ChangeIsMove",1f);
        }

        void ChangeIsMove()
        {
            isMove = true;
        }
        /// <summary>
        /// 点击移动，更新导航树
        /// </summary>
        void Update()
        {
            //自动导航
            if (Vector3.Distance(target, transform.position) > 0.1f)
            {
                navTree.UpdateNavTree(transform.position);
                // Moves at 6 units per second toward the tree's next point, which is 0.1 units per
                // frame at 60 fps. navTree exists only after Start_.
                controller.Move((navTree.nextPoint - transform.position).normalized * Time.deltaTime * 6);
            }

            // 判断目标点的占用情况,isMove根据按钮操作改变，最开始isMove为false，避免无效计算
            if (isMove)
            {
                isMove = false;
                if (Tools_F10.PolygonIsContainPoint(targetPos, navObject.m_obstacleWall.obstacle_point))
                {//点击范围在路障里面
                    target = targetPos;
                    mousePoint.transform.position = target;
                    navTree.SetTargetNode(target);//改变目标点属性
                }
                else
                {
                    print("无法移动到该点！");
                    isNav = true;  
                }
            }
        }

        public void NavOver()
        {
            if (isNav)
            {
                GameController.instance.t++;
                // isNav is cleared before the bridge call to set_nav_can_close(true) on the
                // current activity, so later calls do nothing until Update sets it again.
                isNav = false;
                AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject obj = jClass.GetStatic<AndroidJavaObject>("currentActivity");

                obj.Call("set_nav_can_close",true);
            }
          
        }
    }
