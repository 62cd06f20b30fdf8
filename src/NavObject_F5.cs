/*
 * Links the nav point and wall data AutoNav_F5 reads; RequireComponent makes Unity add AutoNav_F5,
 * PolygonLine_F5 and ObstacleWall_F5.
 */
using UnityEngine;

[RequireComponent(typeof(AutoNav_F5), typeof(PolygonLine_F5), typeof(ObstacleWall_F5))]
public class NavObject_F5 : MonoBehaviour {

    /// <summary>
    /// 可到达点
    /// </summary>
    public NavPoint_F5 m_Nav_Point;

    /// <summary>
    /// 障碍物
    /// </summary>
    public ObstacleWall_F5 m_obstacleWall;
	
} 
