/*
 * Holds the nav point and wall data AutoNav_F6 reads; RequireComponent makes Unity add AutoNav_F6,
 * PolygonLine_F6 and ObstacleWall_F6.
 */
using UnityEngine;

[RequireComponent(typeof(AutoNav_F6), typeof(PolygonLine_F6), typeof(ObstacleWall_F6))]
public class NavObject_F6 : MonoBehaviour {

    /// <summary>
    /// 可到达点
    /// </summary>
    public NavPoint_F6 m_Nav_Point;

    /// <summary>
    /// 障碍物
    /// </summary>
    public ObstacleWall_F6 m_obstacleWall;
	
} 
