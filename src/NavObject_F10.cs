/*
 * Holds the scene's nav point and wall components that AutoNav_F10 reads.
 */
using UnityEngine;

public class NavObject_F10 : MonoBehaviour
{
    public NavPoint_F10 m_Nav_Point;
    public ObstacleWall_F10 m_obstacleWall;
}
