/*
 * Holds references to the navigation points and the obstacle wall that AutoNav_F9 reads.
 */
using UnityEngine;

public class NavObject_F9 : MonoBehaviour {

	
	public NavPoint_F9 m_Nav_Point ;
	public ObstacleWall_F9 m_obstacleWall ;
}
