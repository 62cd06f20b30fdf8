/*
 * Plans a route around obstacles through a fixed set of waypoints. The waypoints and the target
 * are pooled as NavTreeNode_F11 objects, and pairs that Tools_F11.PolygonLineIsCross reports as
 * not crossing obstaclePoint are linked depth-first from the caller's position. Parent links are
 * then walked back from the target into bestPath, which runs from start to target.
 * UpdateNavTree(Vector3) drives this cycle and Cal_NextNavPoint steps along the stored path into
 * nextPoint; a target must be set first.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavTree_F11  {
	 List<Vector3> obstaclePoint;
	/// <summary>
	/// 所有的导航点
	/// </summary>
	List<NavTreeNode_F11> m_all_NavNode = new List<NavTreeNode_F11>();

	List<Vector3> m_navPoint;
	/// <summary>
	///  目标点
	/// </summary>
	 NavTreeNode_F11 targetNode;
	/// <summary>
	/// 目标点的坐标
	/// </summary>
	private Vector3 navPosition;

	/// <summary>
	/// 原点
	/// </summary>
	 NavTreeNode_F11 rootNode;

	public Vector3 nextPoint;

	/// <summary>
	/// Filled by CreateBestPath: index 0 is the start position of the last build, and the last
	/// entry is the target.
	/// </summary>
	List<Vector3> bestPath = new List<Vector3>();
	public NavTree_F11(NavTreeNode_F11 targetNode, List<Vector3> obstaclePoint)
	{
		SetTargetNode(targetNode);
		this.obstaclePoint = obstaclePoint;
	}

	public NavTree_F11(NavTreeNode_F11 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint)
	{
		this.obstaclePoint = obstaclePoint;
		SetTargetNode(targetNode);
		InitNavNode(navPoint);
	}

	public NavTree_F11( List<Vector3> obstaclePoint, List<Vector3> navPoint)
	{

		this.obstaclePoint = obstaclePoint;
		InitNavNode(navPoint);
	}

	private void SetTargetNode(NavTreeNode_F11 target)
	{
		if (target == null)
			return;

		if (m_all_NavNode.Count>0&&m_all_NavNode.Contains(targetNode))
			m_all_NavNode.Remove(targetNode);

		targetNode = target;

		m_all_NavNode.Add(targetNode);
	}

	/// <summary>
	/// 获取下一个要到达的点
	/// 通过此方法来确定寻路方向
	/// </summary>
	public void SetTargetNode(Vector3 target)
	{
		// Same position as the current target: the node and its links are kept as they are.
		if (targetNode!=null&&target == targetNode.value)
			return;

		SetTargetNode(new NavTreeNode_F11(target));
	}


	/// <summary>
	/// 往NavTree中添加坐标点
	/// </summary>
	public void UpdateNavTree(Vector3 root)
	{
		//如果要到达的地点与自身没有被障碍物阻挡，则直接开始寻路
		if (!Tools_F11.PolygonLineIsCross(root,targetNode.value,obstaclePoint))
		{
			nextPoint = targetNode.value;
			return;
		}

		// Rebuilds only on first use or when the target has moved since the last build; otherwise
		// the stored bestPath is reused and only advanced.
		if (rootNode == null || navPosition != targetNode.value)
		{
			rootNode = new NavTreeNode_F11(root);

			// Stale child lists would make HasNextNode stop nodes from being expanded again, and
			// stale parents would filter out valid links.
			ClearParentNode();

			UpdateNavTree(rootNode);

			CreateBestPath();
		}

		//更新目标点坐标
		navPosition = targetNode.value;

		//计算寻路的下一步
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
	/// 添加可寻路的点
	/// </summary>
	private void UpdateNavTree(NavTreeNode_F11 root)
	{
		if (targetNode == null) {
			Debug.LogError("NavTree->Please init targetNode! targetNode is null");
			return;
		}

		// A node is expanded once a build: expanding it again could go round a loop for ever.
		if (root.HasNextNode()) return;
		List<NavTreeNode_F11> ps = FindConnectedPoint(root);

		// Every child gets root as a parent before any child is expanded, so a sibling reached
		// deeper in the recursion cannot add root back as its own child.
		for (int i = 0; i < ps.Count; i++)
		{
			if (!root.parents.Contains(ps[i]))
				root.AddNode(ps[i]);
		}
		for (int i = 0; i < ps.Count; i++)
		{
			if (!root.parents.Contains(ps[i]))
			{
				UpdateNavTree(ps[i]);
			}
		}

	}
	public void InitNavNode(List<Vector3> all_NavPoint)
	{
		for (int i = 0; i < all_NavPoint.Count; i++)
		{
			m_all_NavNode.Add(new NavTreeNode_F11(all_NavPoint[i]));
		}
	}
	/// <summary>
	/// 寻找可连接的点
	/// </summary>
	public List<NavTreeNode_F11> FindConnectedPoint(NavTreeNode_F11 node)
	{
		List<NavTreeNode_F11> nodes = new List<NavTreeNode_F11>();
		for (int i = 0; i < m_all_NavNode.Count; i++)
		{
			if (m_all_NavNode[i] == node)
				continue;
			// Two nodes are linked when the segment between them is not reported as crossing
			// obstaclePoint.
			if (!Tools_F11.PolygonLineIsCross(node.value, m_all_NavNode[i].value, obstaclePoint))
			{
				nodes.Add(m_all_NavNode[i]);
			}
		}
		return nodes;
	}

	private void FindNode(NavTreeNode_F11 root, Vector3 target)
	{
		if (root == null)
			return;

		if (root.value == target)
			targetNode = root;

		for (int i = 0; i < root.nodeList.Count; i++)
		{
			FindNode(root.nodeList[i], target);
		}

	}
	/// <summary>
	/// 总根节点开始往下寻找
	/// </summary>
	public NavTreeNode_F11 FindTarget(NavTreeNode_F11 root, Vector3 target)
	{
		targetNode = null;
		FindNode(root, target);
		return targetNode;
	}

	
	/// <summary>
	/// 开始遍历寻路
	/// </summary>
	public List<Vector3> CreateBestPath()
	{
		if (targetNode == null)
		{
			return null;
		}

		bestPath.Clear();

		FindBestPath(targetNode);

		// The walk collects points from the target back to the start, so reversing puts the start
		// first.
		bestPath.Reverse();

		return bestPath;
	}

	/// <summary>
	/// 计算下一步的点坐标
	/// </summary>
	public Vector3 Cal_NextNavPoint(Vector3 selfPoint)
	{
		if (bestPath == null)
		{
			Debug.LogError("bestPath is null,请先执行UpdateNavTree");
			return Vector3.zero;
		}
		// Shortcut: if the point after next is in sight, the next one is dropped and nextPoint
		// keeps its earlier value until a later call. Example: path [S, A, B, T] with B visible
		// becomes [S, B, T].
		if (bestPath.Count>2&&!Tools_F11.PolygonLineIsCross(selfPoint,bestPath[2],obstaclePoint))
		{
			bestPath.RemoveAt(1);
		}
		else if (bestPath.Count > 1)
		{
			nextPoint = bestPath[1];
		}

		return nextPoint;
	}



	/// <summary>
	/// 开始遍历寻路,寻找最佳路径
	/// </summary>
	private void FindBestPath(NavTreeNode_F11 node)
	{
		if (node == null)
		{
			return;
		}
		bestPath.Add(node.value);
		if (node.parents == null || node.parents.Count == 0)
			return;
		if (node.parents.Count == 1)
		{
			FindBestPath(node.parents[0]);
		}
		else
		{
			//遍历该节点的父节点
			for (int i = 0; i < node.parents.Count; i++)
			{
				bool ispreferred = true;
				// The parent that is also a parent of all the others is walked, skipping them;
				// failing that, the first parent, which reached this node first.
				for (int j = 0; j < node.parents.Count; j++)
				{
					// Example: parents [A, R] where A's parents hold R. For i=0, R.parents lacks
					// A, so A is rejected; for i=1, A.parents holds R, so R is walked.
					if (j == i || node.parents[j].parents.Contains(node.parents[i]))
					{
						continue;
					}
					else
					{
						ispreferred = false;
					}
				}
				if (ispreferred)
				{
					FindBestPath(node.parents[i]);
					return;
				}
			}
			FindBestPath(node.parents[0]);
		}
	}


}

public class NavTreeNode_F11
{
	public Vector3 value;
	/// <summary>
	/// 节点的父节点
	/// </summary>
	public List<NavTreeNode_F11> parents = new List<NavTreeNode_F11>();
	/// <summary>
	/// Children linked by AddNode; a non-empty list marks the node as already expanded in the
	/// current build.
	/// </summary>
	public List<NavTreeNode_F11> nodeList = new List<NavTreeNode_F11>();
	public NavTreeNode_F11(Vector3 value)
	{
		this.value = value;
	}
	public void AddNode( NavTreeNode_F11 node)
	{
		if (!node.parents.Contains(this))
		{
			node.parents.Add(this);
		}
		nodeList.Add(node);
	}
	public void RemoveNode( NavTreeNode_F11 node)
	{
		nodeList.Remove(node);
	}

	public bool HasNextNode()
	{
		if (nodeList.Count>0)
		{
			return true;
		}
		return false;
	}


}
