/*
 * Plans a route around an obstacle outline by linking candidate positions that can see each other
 * into a tree, then reads one path back from the target. The public UpdateNavTree(Vector3) drives
 * the work: it goes straight for the target when the segment to it is clear, and otherwise
 * rebuilds the tree and best path only when the target has moved. It then picks the next waypoint
 * into nextPoint. The tree is held as parents and nodeList links on the shared nodes in
 * m_all_NavNode, and these links are wiped before each rebuild. A target must be set before
 * UpdateNavTree is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NavTree_F7
{
    /// <summary>
    /// Candidate nodes for the tree: every nav point plus the current target node. The start node
    /// is never added, so no candidate links back to it.
    /// </summary>
    List<NavTreeNode_F7> m_all_NavNode = new List<NavTreeNode_F7>();
    private List<Vector3> obstaclePoint;

    private List<Vector3> m_navPoint;
    private NavTreeNode_F7 targetNode;
    private Vector3 navPosition;
    /// <summary>
    /// Route from start to target. It is rebuilt only when the target moves and is trimmed in place
    /// by Cal_NextNavPoint between rebuilds.
    /// </summary>
    List<Vector3> bestPath = new List<Vector3>();
    private NavTreeNode_F7 rootNode;
    /// <summary>
    /// Waypoint the caller should head for. It keeps its last value on any call that does not
    /// assign it.
    /// </summary>
    public Vector3 nextPoint;


    public NavTree_F7(NavTreeNode_F7 targetNode, List<Vector3> obstaclePoint)
    {
        SetTargetNode(targetNode);
        this.obstaclePoint = obstaclePoint;       
    }

    public NavTree_F7(NavTreeNode_F7 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint)
    {
        this.obstaclePoint = obstaclePoint;
        SetTargetNode(targetNode);
        InitNavNode(navPoint);
    }

    public NavTree_F7(List<Vector3> obstaclePoint, List<Vector3> navPoint)
    {
        this.obstaclePoint = obstaclePoint;
        InitNavNode(navPoint);
    }

    /// <summary>
    /// Swaps the previous target out of m_all_NavNode, so only the current target is a candidate
    /// that FindConnectedPoint can reach.
    /// </summary>
    private void SetTargetNode(NavTreeNode_F7 target)
    {
        if (target == null)
        {
            return;
        }
        if (m_all_NavNode.Count > 0 && m_all_NavNode.Contains(targetNode))
        {
            m_all_NavNode.Remove(targetNode);
        }
        targetNode = target;
        m_all_NavNode.Add(targetNode);
    }
    public void SetTargetNode(Vector3 target)
    {
        // The same position keeps the existing node and its built tree. A new position creates a
        // new node, so navPosition no longer matches and the next UpdateNavTree rebuilds.
        if (targetNode!=null && target == targetNode.value)
        {
            return;
        }
        SetTargetNode(new NavTreeNode_F7(target));
    }

    /// <summary>
    /// 更新导航树
    /// </summary>
    public void UpdateNavTree(Vector3 root)
    {
        // targetNode.value is read here, so a target must have been set through a constructor or
        // SetTargetNode first.
        if (!Tools_F7.PolygonLineIsCross(root, targetNode.value, obstaclePoint))
        {
            nextPoint = targetNode.value;
            return;
        }


        //仅挪动目标执行更新导航树和计算路径
        if (rootNode == null || navPosition != targetNode.value)
        {
            rootNode = new NavTreeNode_F7(root);
            // Stale links from the last build must go: leftover nodeList entries would make
            // HasNextNode halt expansion, and leftover parents would block new links.
            ClearParentNode();
            UpdateNavTree(rootNode);
            CreateBestPath();


        }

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


    private void UpdateNavTree(NavTreeNode_F7 root)
    {
        if (targetNode == null)
        {
            Debug.LogError("NavTree->Please init targetNode! targetNode is null");
            return;
        }
        // A node is expanded once a build: expanding it again could go round a loop for ever.
        if (root.HasNextNode()) return;
        // The result can include root's own parents; the parents checks below drop them.
        List<NavTreeNode_F7> connectedPoint = FindConnectedPoint(root);

        //路径树 无法建立闭环
        for (int i = 0; i < connectedPoint.Count; i++)
        {
            if (!root.parents.Contains(connectedPoint[i]))
            {
                root.AddNode(connectedPoint[i]);
            }

        }
        // Every child is linked before any is expanded, so each child already lists root among its
        // parents and will not link back to it.
        for (int i = 0; i < connectedPoint.Count; i++)
        {
            if (!root.parents.Contains(connectedPoint[i]))
            {
                UpdateNavTree(connectedPoint[i]);
            }
        }
    }


    /// <summary>
    /// 初始化连通节点
    /// </summary>
    public void InitNavNode(List<Vector3> all_NavPoint)
    {
        for (int i = 0; i < all_NavPoint.Count; i++)
        {
            m_all_NavNode.Add(new NavTreeNode_F7(all_NavPoint[i]));
        }
    }
    /// <summary>
    /// 查找临近的未被遮挡的点
    /// </summary>
    /// <param name="node">当前节点</param>
    /// <returns>查找出的联通节点</returns>
    public List<NavTreeNode_F7> FindConnectedPoint(NavTreeNode_F7 node)
    {
        List<NavTreeNode_F7> connectedPoint = new List<NavTreeNode_F7>();
        for (int i = 0; i < m_all_NavNode.Count; i++)
        {
            if (m_all_NavNode[i] == node)
            {
                continue;
            }
            //判断目标点与当前节点线段是否穿过fangkuai
            if (!Tools_F7.PolygonLineIsCross(node.value, m_all_NavNode[i].value, obstaclePoint))
            {
                connectedPoint.Add(m_all_NavNode[i]);
            }
        }
        return connectedPoint;
    }

    private void FindNode(NavTreeNode_F7 root, Vector3 target)
    {
        if (root == null)
        {
            return;

        }
        // Each match overwrites targetNode, so when several reachable nodes share the position,
        // the last one met depth-first wins.
        if (root.value == target)
        {
            targetNode = root;
        }
        for (int i = 0; i < root.nodeList.Count; i++)
        {
            FindNode(root.nodeList[i], target);
        }
    }

    /// <summary>
    /// 查找目标点
    /// </summary>
    public NavTreeNode_F7 FindTarget(NavTreeNode_F7 root, Vector3 target)
    {
        // Replaces the tree's own target field, which stays null when no node has that position.
        targetNode = null;
        FindNode(root, target);
        return targetNode;
    }


    /// <summary>
    /// 创建最优路径
    /// </summary>
    public List<Vector3> CreateBestPath()
    {
        if (targetNode == null)
        {
            return null;
        }

        bestPath.Clear();

        FindBestPath(targetNode);
        // FindBestPath collects positions from target back to start; after reversing, index 0 is
        // the start and the target is last.
        bestPath.Reverse();

        return bestPath;

    }
    /// <summary>
    /// 计算下一个导航点
    /// </summary>
    /// <param name="selfPoint">出发点</param>
    public Vector3 Cal_NextNavPoint(Vector3 selfPoint)
    {
        if (bestPath == null)
        {
            Debug.LogError("bestPath is null,请先执行UpdateNavTree");
            return Vector3.zero;
        }

        //优化查找更近的点
        if (bestPath.Count > 2 && !Tools_F7.PolygonLineIsCross(selfPoint, bestPath[2], obstaclePoint))
        {
            // nextPoint is not assigned on this call, so the shortened path takes effect on a
            // later call.
            bestPath.RemoveAt(1);
        }
        else if (bestPath.Count > 1)
        {
            nextPoint = bestPath[1];
        }
        return nextPoint;
    }
    //寻找目标节点的最优路径-反序
    private void FindBestPath(NavTreeNode_F7 node)
    {
        if (node == null)
        {
            return;
        }
        bestPath.Add(node.value);//添加当前节点坐标
        if (node.parents == null || node.parents.Count == 0)
        {
            return;
        }
        if (node.parents.Count == 1)
        {
            FindBestPath(node.parents[0]);
            return;
        }
        else
        {
            // Prefers the parent i that is itself a parent of every other parent. If target T has
            // parents A and B, and B's parents contain A, then A is taken and B is skipped.
            for (int i = 0; i < node.parents.Count; i++)
            {
                bool isBest = true;
                for (int j = 0; j < node.parents.Count; j++)
                {
                    if (j == i || node.parents[j].parents.Contains(node.parents[i]))
                    {
                        continue;
                    }
                    else
                    {
                        isBest = false;
                    }
                }
                if (isBest)
                {
                    FindBestPath(node.parents[i]);
                    return;
                }
            }
            // No parent met that rule, so the first one linked is followed.
            FindBestPath(node.parents[0]);
        }
    }
}


public class NavTreeNode_F7
{
    /// <summary>
    /// 坐标
    /// </summary>
    public Vector3 value;
    /// <summary>
    /// 父节点
    /// </summary>
    public List<NavTreeNode_F7> parents = new List<NavTreeNode_F7>();
    /// <summary>
    /// 子节点 注：因碰撞判定可能导致一个节点不二个节点，所以为list类型
    /// </summary>
    public List<NavTreeNode_F7> nodeList = new List<NavTreeNode_F7>();
    /// <summary>
    /// 构造方法
    /// </summary>
    public NavTreeNode_F7(Vector3 value)
    {
        this.value = value;
    }
    public void AddNode(NavTreeNode_F7 node)
    {
        // Keeps each parent listed once.
        if (!node.parents.Contains(this))
        {
            node.parents.Add(this);
        }

        nodeList.Add(node);
    }

    /// <summary>
    /// 将节点与其父节点的联系断开
    /// </summary>
    public void RemoveNode(NavTreeNode_F7 node)
    {
        // Only the child list changes; the removed node still lists this node among its parents.
        nodeList.Remove(node);
    }

    /// <summary>
    /// 判断是否有子节点
    /// </summary>
    public bool HasNextNode()
    {
        // UpdateNavTree reads a non-empty child list as a sign that the node was already expanded
        // in this build.
        if (nodeList.Count > 0)
        {
            return true;
        }
        return false;
    }

}
