/*
 * Bundles the nav-point and wall components that AutoNav_F7 reads in Start_.
 */
using UnityEngine;

public class NavObject_F7 : MonoBehaviour {
    public NavPoint_F7 m_Nav_Point;
    public ObstacleWall_F7 m_obstacleWall;
}
