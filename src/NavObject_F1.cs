/*
 * Holds the nav point source and the obstacle wall that AutoNav_F1 reads.
 */
using UnityEngine;

public class NavObject_F1 : MonoBehaviour {
	//连线
	public NavPoint_F1 m_Nav_Point;
	//障碍物
	public ObstacleWall_F1 m_obstacleWall;
}
