/*
 * Holds the waypoint and wall-point components that the F3 mover reads.
 */
using UnityEngine;

public class NavObject_F3 : MonoBehaviour
{
    public NavPoint_F3 m_Nav_Point;
    public ObstacleWall_F3 m_obstacleWall;
}
