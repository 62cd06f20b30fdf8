/*
 * Holds the scene's nav point and wall components that AutoNav_F11 reads.
 */
using UnityEngine;

public class NavObject_F11 : MonoBehaviour
{
    public NavPoint_F11 m_Nav_Point;
    public ObstacleWall_F11 m_obstacleWall;
}
