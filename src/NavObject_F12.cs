/*
 * Holds the walkable-point and wall components that AutoNav_F12 reads in Start_.
 */
using UnityEngine;

public class NavObject_F12 : MonoBehaviour {
	public NavPoint_F12 m_Nav_Point;
	public ObstacleWall_F12 m_obstacleWall;
}
