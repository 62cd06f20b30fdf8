/*
 * Finds a waypoint route from a moving position to a target among obstacles.
 * UpdateNavTree(Vector3) heads straight for the target when Tools_F1.PolygonLineIsCross reports no
 * crossing. Otherwise, once per target, it builds a link graph by depth-first expansion from the
 * current position and walks it back from the target through parent links to form bestPath. Each
 * call then trims that path to set nextPoint. The link lists live on the pooled nodes and are
 * wiped before each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavTree_F1  {
	/// <summary>
	/// The pool searched for reachable nodes: the waypoints plus the current target node. The root
	/// made in UpdateNavTree is not in it.
	/// </summary>
	private List<NavTreeNode_F1> m_all_NavNode = new List<NavTreeNode_F1>();
	private List<Vector3> obstaclePoint;
	private List<Vector3> bestPath = new List<Vector3>();
	private List<Vector3> m_navPoint;
	private NavTreeNode_F1 targetNode;
	private Vector3 navPosition;
	private NavTreeNode_F1 rootNode;
	public Vector3 nextPoint;

	public NavTree_F1(NavTreeNode_F1 targetNode, List<Vector3> obstaclePoint) {
		SetTargetNode(targetNode);
		this.obstaclePoint = obstaclePoint;
	}

	public NavTree_F1(NavTreeNode_F1 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint) {
		this.obstaclePoint = obstaclePoint;
		SetTargetNode(targetNode);
		this.InitNavNode(navPoint);
	}

	public NavTree_F1(List<Vector3> obstaclePoint, List<Vector3> navPoint) {
		this.obstaclePoint = obstaclePoint;
		this.InitNavNode(navPoint);
	}

	/// <summary>
	/// The old target node is taken out of the pool before the new one goes in, so the pool does
	/// not keep stale targets. A null target changes nothing.
	/// </summary>
	private void SetTargetNode(NavTreeNode_F1 target) {
		if(target == null) {
			return;
		}
		if(m_all_NavNode.Count > 0 && m_all_NavNode.Contains(targetNode)) {
			m_all_NavNode.Remove(targetNode);
		}
		targetNode = target;
		m_all_NavNode.Add(targetNode);
	}

	public void SetTargetNode(Vector3 target) {
		// An equal position (Unity's approximate Vector3 equality) keeps the current node, so its
		// links and the cached path survive.
		if(targetNode != null && target == targetNode.value) {
			return;
		}
		SetTargetNode(new NavTreeNode_F1(target));
	}

	public void UpdateNavTree(Vector3 root) {
		// With a clear line to the target, the target itself is the next point and no graph is
		// built.
		if(!Tools_F1.PolygonLineIsCross(root, targetNode.value, obstaclePoint)) {
			nextPoint = targetNode.value;
			return;
		}

		// Rebuild only on the first call or when the target has moved since the last build;
		// otherwise the cached bestPath is only trimmed. ClearParentNode must run first, because
		// the build skips any node whose nodeList is already filled.
		if(rootNode == null || navPosition != targetNode.value) {
			rootNode = new NavTreeNode_F1(root);
			ClearParentNode ();
			UpdateNavTree(rootNode);
			CreateBestPath();
		}
		navPosition = targetNode.value;
		Cal_NextNavPoint(root);
	}

	private void ClearParentNode() {
		for(int i = 0; i < m_all_NavNode.Count; i++) {
			m_all_NavNode[i].parents.Clear();
			m_all_NavNode[i].nodeList.Clear();
		}
	}

    /// <summary>
    /// Updates the nav tree.
    /// </summary>
    /// <param name="root">Root.</param>
    private void UpdateNavTree(NavTreeNode_F1 root) {
        if (targetNode == null) {
            Debug.LogError("NavTree->Please init targetNode! targetNode is null");
            return;
        }

        // A node is expanded once a build: expanding it again could go round a loop for ever.
        if (root.HasNextNode()) return;
        // Candidates are all pool nodes with a clear line from root, in pool order.
        List<NavTreeNode_F1> connedtedNavNodeList = FindConnectedPoint(root);

        // Parents of root are not linked back, so links point away from the start.
        for (int i = 0; i < connedtedNavNodeList.Count; i++) {
			if(!root.parents.Contains(connedtedNavNodeList[i])) {
				root.AddNode(connedtedNavNodeList[i]);
			}
        }

        // Children are expanded only after all links are added, so each child already lists root
        // as a parent and will not link back to it.
        for (int i = 0; i < connedtedNavNodeList.Count; i++) {
			if(!root.parents.Contains(connedtedNavNodeList[i])) {
				UpdateNavTree(connedtedNavNodeList[i]);
			}
        }
    }

    #region  Nav tree 公共方法
    /// <summary>
    /// 初始化寻路点
    /// </summary>
    /// <param name="all_NavPoint">All_ nav point.</param>
    public void InitNavNode(List<Vector3> all_NavPoint) {
        for (int i = 0; i < all_NavPoint.Count; i++) {
			m_all_NavNode.Add(new NavTreeNode_F1(all_NavPoint[i]));
        }
    }

    /// <summary>
    /// 查找一个节点上的可达点
    /// </summary>
    /// <param name="node">Node.</param>
    public List<NavTreeNode_F1> FindConnectedPoint(NavTreeNode_F1 node) {
		List<NavTreeNode_F1> connedtedNavNodeList = new List<NavTreeNode_F1>();

        for (int i = 0; i < m_all_NavNode.Count; i++) {
            if (m_all_NavNode[i] == node) {
                continue;
            }
            if (!Tools_F1.PolygonLineIsCross(node.value, m_all_NavNode[i].value, obstaclePoint)) {
                connedtedNavNodeList.Add(m_all_NavNode[i]);
            }
        }
        return connedtedNavNodeList;
    }

    /// <summary>
    /// 查找树结构上的节点
    /// 该方法将根据传入的nodevalue而查找到相应的节点
    /// </summary>
    /// <param name="root">Root.</param>
    /// <param name="target">Target.</param>
    private void FindNode(NavTreeNode_F1 root, Vector3 target) {
        if (root == null) {
            return;
        }
        // Every match overwrites targetNode, so the last match in depth-first order wins.
        if (root.value == target) {
            targetNode = root;
        }
        for (int i = 0; i < root.nodeList.Count; i++) {
            FindNode(root.nodeList[i], target);
        }
    }

    /// <summary>
    /// 寻找是否存在目标点, 根据NavTreeNode
    /// </summary>
    /// <returns>The target.</returns>
    /// <param name="root">Root.</param>
    /// <param name="target">Target.</param>
    public NavTreeNode_F1 FindTarget(NavTreeNode_F1 root, Vector3 target) {
        // Clearing first makes the result null when no node in the tree has the value; the tree's
        // own target is replaced either way.
        this.targetNode = null;
        this.FindNode(root, target);
        return targetNode;
    }

    /// <summary>
    /// 展开至一个认为最合理的路径
    /// </summary>
    /// <returns>The best path.</returns>
    public List<Vector3> CreateBestPath() {
        if (targetNode == null) {
            return null;
        }
        bestPath.Clear ();
        FindBestPath(targetNode);
        // FindBestPath appends from the target back to the start, so reversing gives
        // start-to-target order: [T, P, S] becomes [S, P, T].
        bestPath.Reverse();
        return bestPath;
    }

    public Vector3 Cal_NextNavPoint(Vector3 selfPoint) {
        if(bestPath == null) {
            Debug.LogError("bestPath is null,请先执行UpdateNavTree");
            return Vector3.zero;
        }

        // bestPath[0] is the start. If the position can already see bestPath[2], bestPath[1] is
        // dropped and nextPoint keeps its old value for this call. For example, [S, P, Q, T] with
        // Q visible becomes [S, Q, T]; the next call sets nextPoint to Q unless T is visible too.
        if (bestPath.Count > 2 && !Tools_F1.PolygonLineIsCross(selfPoint, bestPath[2], this.obstaclePoint)) {
            bestPath.RemoveAt(1);
        }
        else if (bestPath.Count > 1) {
            nextPoint = bestPath[1];
        }
        return nextPoint;
    }
    
    /// <summary>
    /// 按展开自认为最优的路径
    /// </summary>
    /// <param name="node">Node.</param>
    private void FindBestPath(NavTreeNode_F1 node) {
        if (node == null) {
            return;
        }
        // Each node is added before its parent, so the list runs from the target back to the
        // start.
        this.bestPath.Add(node.value);
        if(node.parents == null || node.parents.Count == 0) {
            return;
        }
        if (node.parents.Count == 1) {
            FindBestPath(node.parents[0]);
        }
        else {
            // The parent that is also a parent of all the others is walked, skipping them;
            // failing that, the first parent, which reached this node first.
            for (int i = 0; i < node.parents.Count; i++) {
                bool bIsReturn = true;
                for (int j = 0; j < node.parents.Count; j++) {
                    if (j == i || node.parents[j].parents.Contains(node.parents[i])) {//如果 i 节点的父节点 为 j节点中的父节点继续运行
                          continue;
                    } else {
                        bIsReturn = false;
                    }
                }
                if (bIsReturn) {
                    FindBestPath(node.parents[i]);
                    return;
                }
            }
            FindBestPath(node.parents[0]);
        }
    }
    #endregion
}
