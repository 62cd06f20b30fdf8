/*
 * Bundles the F4 waypoint and wall components read by the F4 mover.
 */
using UnityEngine;

public class NavObject_F4 : MonoBehaviour
{
    public NavPoint_F4 m_Nav_Point;
    public ObstacleWall_F4 m_obstacleWall;
}
