/*
 * Bundles the nav-point and wall components that AutoNav_F8 reads in Start_.
 */
using UnityEngine;

public class NavObject_F8 : MonoBehaviour {
    public NavPoint_F8 m_Nav_Point;
    public ObstacleWall_F8 m_obstacleWall;
}
