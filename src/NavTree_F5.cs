using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the waypoints and one target node in m_all_NavNode. It links nodes that can see each other
/// past the obstacle polygon and reads a path back from the target.
/// </summary>
public class NavTree_F5
{
	private List<Vector3> obstaclePoint;
	private List<Vector3> m_navPoint;
	private NavTreeNode_F5 targetNode;
	private Vector3 navPosition;

	private NavTreeNode_F5 rootNode;
	public Vector3 nextPoint;
	private List<NavTreeNode_F5> m_all_NavNode = new List<NavTreeNode_F5>();
	private List<Vector3> bestPath=new List<Vector3>();

	public NavTree_F5(NavTreeNode_F5 targetNode, List<Vector3> obstaclePoint)
	{
		SetTargetNode(targetNode);
		this.obstaclePoint = obstaclePoint;
	}

	public NavTree_F5(NavTreeNode_F5 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint)
	{
		this.obstaclePoint = obstaclePoint;
		SetTargetNode(targetNode);
		InitNavNode(navPoint);
	}

	public NavTree_F5(List<Vector3> obstaclePoint, List<Vector3> navPoint)
	{
		this.obstaclePoint = obstaclePoint;
		InitNavNode(navPoint);
	}

	/// <summary>
	/// 设置目标点  目标为该寻路树的叶子节点
	/// !! 亲测该方法不应在loop中实时调用.
	/// </summary>
	/// <param name="target"></param>
	private void SetTargetNode(NavTreeNode_F5 target)
	{
		if (target == null)
		{
			return;
		}

		// Drops the previous target so that only the current one is among the waypoints searched.
		if (m_all_NavNode.Count>0)
		{
			if (m_all_NavNode.Contains(targetNode))
			{
				m_all_NavNode.Remove(targetNode);
			}
		}
		targetNode = target;
		m_all_NavNode.Add(targetNode);
	}
	public void SetTargetNode(Vector3 target)
	{
		// A target at the same position creates no new node, so the built tree and path are kept.
		if (targetNode!=null && ((target == targetNode.value)))
		{
			return;
		}
		SetTargetNode(new NavTreeNode_F5(target));
	}

	/// <summary>
	/// 树的RootNode随着主控玩家的位置实时更新，因为该类是储存路径的，所以重新设置RootNode的时候要清楚当前的路径
	/// </summary>
	public void UpdateNavTree(Vector3 root)
	{
		// If the target is visible from the player, head straight for it and skip the tree.
		if (!Tools_F5.PolygonLineIsCross(root, targetNode.value, obstaclePoint))
		{
			nextPoint = targetNode.value;
			return;
		}
		////如果当前目标点不等于之前的目标点，重建寻路树

		if (rootNode == null || navPosition != targetNode.value)
		{
			// Reached only when the target has changed since the last build; otherwise the stored
			// path is reused and only trimmed.
			rootNode = new NavTreeNode_F5(root);
			
			//清空所有节点的父节点数据
			ClearParentNode();
			
				// Parents must be cleared before this call. Linking skips any node already among
				// root's parents, so stale parents would cut off branches.
				UpdateNavTree(rootNode);
				//创建最佳路径 
				CreateBestPath();
		}
	
		//目标点等于目标插值
		navPosition = targetNode.value;

		Cal_NextNavPoint(root);
	}

	private void ClearParentNode()
	{ 
			for (int i = 0; i < m_all_NavNode.Count; i++)
			{ 
				m_all_NavNode[i].parents.Clear();
				m_all_NavNode[i].nodeList.Clear();
			}
	}

	/// <summary>
	/// 更新寻路树
	/// </summary>
	private void UpdateNavTree(NavTreeNode_F5 root)
	{
		if (targetNode == null)
		{
			Debug.LogError("NavTree->Please init targetNode! targetNode is null");
			return;
		}

		// Root is not in m_all_NavNode, so it never shows up as a connection of another node.
		// A node is expanded once a build: expanding it again could go round a loop for ever.
		if (root.HasNextNode()) return;
		List<NavTreeNode_F5> nodes = FindConnectedPoint(root);

		if (nodes.Count == 0)
		{
			return;
		}
		for (int i = 0; i < nodes.Count; i++)
		{
		

			// Skipping root's own parents keeps the walk from linking back toward where it came
			// from.
			if (!root.parents.Contains(nodes[i]))
			{
				root.AddNode(nodes[i]);

			}

		}

		for (int i = 0; i < nodes.Count; i++)
		{
			if (!root.parents.Contains(nodes[i]))
			{
			
				UpdateNavTree(nodes[i]);
			}
		}
	}

	/// <summary>
	/// 初始化路点   路点由真实坐标转化而来，智能体由路点出发，在路点间寻找目标路点
	/// </summary>
	/// <param name="all_NavPoint"></param>
	public void InitNavNode(List<Vector3> all_NavPoint)
	{ 
		for (int i = 0; i < all_NavPoint.Count; i++)
		{
			m_all_NavNode.Add(new NavTreeNode_F5(all_NavPoint[i]));
		}
	}

	/// <summary>
	/// 通过节点 查找所有和传入节点通畅的节点
	/// </summary>
	/// <param name="node"></param>
	/// <returns></returns>
	public List<NavTreeNode_F5> FindConnectedPoint(NavTreeNode_F5 node)
	{
		List<NavTreeNode_F5> connectedPointList = new List<NavTreeNode_F5>();
		foreach (var item in m_all_NavNode)
		{
			//如果两个节点是同一个则跳过
			if (item == node)
			{
				continue;
			}

			//查找连通的节点
			if (!Tools_F5.PolygonLineIsCross(node.value, item.value, obstaclePoint))
			{
				connectedPointList.Add(item);
			}

		}
		return connectedPointList;
	}

	private void FindNode(NavTreeNode_F5 root, Vector3 target)
	{
		if (root == null)
		{
			return ;
		}

		if (root.value==target)
		{
			targetNode = root;
		}

		for (int i=0;i<root.nodeList.Count;i++)
		{
			FindNode(root.nodeList[i], target);
		}
	}

	/// <summary>
	/// 从根节点开始 查找是否有目标节点  有则返回目标节点  无则返回null
	/// </summary>
	/// <param name="root"></param>
	/// <param name="target"></param>
	/// <returns></returns>
	public NavTreeNode_F5 FindTarget(NavTreeNode_F5 root, Vector3 target)
	{
		// Overwrites the tree's own targetNode field; it stays null when nothing matches.
		targetNode = null;
		FindNode(root, target);
		return targetNode;
	}

	/// <summary>
	/// 创建最佳路线
	/// </summary>
	public List<Vector3> CreateBestPath()
	{
		if (targetNode == null)
		{
			return null;
		}
		// The path is gathered target-first; after Reverse, index 0 is the root and index 1 the
		// first waypoint. The same list instance is returned every time.
		bestPath.Clear();
		FindBestPath(targetNode);

		bestPath.Reverse();
		

		return bestPath;
	}

	/// <summary>
	/// 计算下一个导航点
	/// </summary>
	/// <param name="selfPoint">自己的位置点</param>
	/// <returns></returns>
	public Vector3 Cal_NextNavPoint(Vector3 selfPoint)
	{
		if (bestPath == null)
		{
			Debug.LogError("bestPath is null,请先执行UpdateNavTree");
			return Vector3.zero;

		}

		// Shortcut: if the point after next is visible, drop the next one; nextPoint is left as it
		// was for this call. For example, [root, A, B, T] with B in view becomes [root, B, T].
		if (bestPath.Count>2 && !Tools_F5.PolygonLineIsCross(selfPoint, bestPath[2], obstaclePoint))
		{
			bestPath.RemoveAt(1);
		}
		else if (bestPath.Count > 1)
		{
			nextPoint = bestPath[1];
		}

		// With fewer than two points, nextPoint keeps its last value.
		return nextPoint;
	}

	/// <summary>
	/// 找到最佳目标路径
	/// </summary>
	/// <param name="node"></param>
	private void FindBestPath(NavTreeNode_F5 node)
	{
		if (node == null)
		{
			return;
		}

		bestPath.Add(node.value);

		if (node.parents == null || node.parents.Count == 0)
		{
			return;
		}
		if (node.parents.Count==1)
		{
			FindBestPath(node.parents[0]);
		}
		else
		{
			// With several parents, the one that is also a parent of all the others is walked;
			// failing that, the first parent, which reached this node first.
			for (int i=0;i<node.parents.Count;i++)
			{
				bool isRepeat = true;

				for (int j = 0; j < node.parents.Count; j++)
				{
					
					if (j == i || node.parents[j].parents.Contains(node.parents[i]))
					{
						continue;
					}
					else
					{
						isRepeat = false;
					}
					
				}
				
				if (isRepeat)
				{
					FindBestPath(node.parents[i]);
					return;
				}
			}
			FindBestPath(node.parents[0]);
		}
	}


}
