/*
 * Links the walkable-point and wall components that AutoNav_F2 reads in Start_.
 */
using UnityEngine;

public class NavObject_F2 : MonoBehaviour {
	public NavPoint_F2 m_Nav_Point;
	public ObstacleWall_F2 m_obstacleWall;
}
