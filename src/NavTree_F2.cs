/*
 * Plans a route around obstacles. Nav points and one target node are graph nodes, and two nodes
 * are linked when Tools_F2.PolygonLineIsCross reports no crossing of obstaclePoint between them.
 * UpdateNavTree(Vector3) is the entry point: it heads straight for the target when that line is
 * clear. Otherwise it rebuilds the graph depth first from a fresh root node, walks parents back
 * from the target into bestPath, and takes nextPoint from it. Nodes are reused across builds, so
 * their links are cleared before each one, and a target must be set before the first update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavTree_F2
{
    //所有导航点
    List<NavTreeNode_F2> m_all_NavNode = new List<NavTreeNode_F2>();

    //障碍物
    List<Vector3> obstaclePoint;

    List<Vector3> m_navPoint;

    //目标结点
    NavTreeNode_F2 targetNode;

    /// <summary>
    /// Target position at the last build; when the current target differs from it, the graph and
    /// bestPath are rebuilt.
    /// </summary>
    Vector3 navPosition;

    /// <summary>
    /// Root of the last build, placed at the position passed to UpdateNavTree then; null until the
    /// first build.
    /// </summary>
    NavTreeNode_F2 rootNode;

    //最佳路径
    List<Vector3> bestPath = new List<Vector3>();

    //下一个导航点
    public Vector3 nextPoint;

    public NavTree_F2(NavTreeNode_F2 targetNode, List<Vector3> obstaclePoint)
    {
        SetTargetNode(targetNode);
        this.obstaclePoint = obstaclePoint;
    }

    public NavTree_F2(NavTreeNode_F2 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint)
    {
        this.obstaclePoint = obstaclePoint;
        SetTargetNode(targetNode);
        InitNavNode(navPoint);
    }

    public NavTree_F2(List<Vector3> obstaclePoint, List<Vector3> navPoint)
    {
        // No target is set here, so SetTargetNode(Vector3) must run before UpdateNavTree, whose
        // first line reads targetNode.value.
        this.obstaclePoint = obstaclePoint;
        InitNavNode(navPoint);
    }

    /// <summary>
    /// 设置目标结点
    /// </summary>
    void SetTargetNode(NavTreeNode_F2 target)
    {
        if (target == null)
        {
            return;
        }

        // Dropping the old target keeps a single target node among the graph nodes; on the first
        // call targetNode is null and Contains finds nothing.
        if (m_all_NavNode.Count > 0 && m_all_NavNode.Contains(targetNode))
        {
            m_all_NavNode.Remove(targetNode);
        }

        this.targetNode = target;
        m_all_NavNode.Add(this.targetNode);
    }

    public void SetTargetNode(Vector3 target)
    {
        // An unchanged position keeps the existing node, so navPosition still matches and the next
        // update reuses the cached path.
        if (targetNode != null && target == targetNode.value)
        {
            return;
        }

        SetTargetNode(new NavTreeNode_F2(target));
    }

    //更新导航树
    public void UpdateNavTree(Vector3 root)
    {
        // With a clear line to the target no graph is needed, and bestPath is left untouched.
        if (!Tools_F2.PolygonLineIsCross(root, targetNode.value, obstaclePoint))
        {
            nextPoint = targetNode.value;
            return;
        }

        // Only the first call or a moved target triggers a rebuild; a moving root alone reuses
        // bestPath, which Cal_NextNavPoint trims as the point advances.
        if (rootNode == null || navPosition != targetNode.value)
        {
            // The root is not added to m_all_NavNode, so no node links back to it and its parents
            // list stays empty, which ends the walk in FindBestPath.
            rootNode = new NavTreeNode_F2(root);
            // Old links must go first: a node with a non-empty nodeList is never expanded again,
            // and stale parents would steer FindBestPath.
            ClearParentNode();
            UpdateNavTree(rootNode);
            CreateBestPath();
        }

        navPosition = targetNode.value;

        Cal_NextNavPoint(root);
    }

    void ClearParentNode()
    {
        for (int i = 0; i < m_all_NavNode.Count; i++)
        {
            m_all_NavNode[i].parents.Clear();
            m_all_NavNode[i].nodeList.Clear();
        }
    }

    /// <summary>
    /// 创建导航树
    /// </summary>
    void UpdateNavTree(NavTreeNode_F2 root)
    {
        if (targetNode == null)
        {
            Debug.LogError("NavTree->Please init targetNode! targetNode is null");
            return;
        }

        // A node is expanded once a build: expanding it again could go round a loop for ever.
        if (root.HasNextNode()) return;
        List<NavTreeNode_F2> list = FindConnectedPoint(root);

        for (int i = 0; i < list.Count; i++)
        {
            // A node is not linked back to its own parent, so each edge points away from the root
            // along the order of discovery.
            if (!root.parents.Contains(list[i]))
            {
                root.AddNode(list[i]);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (!root.parents.Contains(list[i]))
            {
                // Expansion is depth first, so each node's parents list fills in the order it was
                // reached, earliest first.
                UpdateNavTree(list[i]);
            }
        }
    }


    public void InitNavNode(List<Vector3> all_NavPoint)
    {
        for (int i = 0; i < all_NavPoint.Count; i++)
        {
            // Positions are not checked for repeats; each entry becomes its own node.
            m_all_NavNode.Add(new NavTreeNode_F2(all_NavPoint[i]));
        }
    }

    /// <summary>
    /// 查找和当前点可以直接通过的点
    /// </summary>
    public List<NavTreeNode_F2> FindConnectedPoint(NavTreeNode_F2 node)
    {
        List<NavTreeNode_F2> list = new List<NavTreeNode_F2>();

        for (int i = 0; i < m_all_NavNode.Count; i++)
        {
            if (m_all_NavNode[i] == node)
            {
                continue;
            }
            if (!Tools_F2.PolygonLineIsCross(node.value, m_all_NavNode[i].value, obstaclePoint))
            {
                list.Add(m_all_NavNode[i]);
            }
        }

        return list;
    }

    //查找节点
    void FindNode(NavTreeNode_F2 root, Vector3 target)
    {
        if (root == null)
        {
            return;
        }

        if (root.value == target)
        {
            // Each match overwrites the field, so when several nodes share the position the last
            // one reached in traversal order is kept.
            targetNode = root;
        }
        for (int i = 0; i < root.nodeList.Count; i++)
        {
            FindNode(root.nodeList[i], target);
        }
    }

    /// <summary>
    /// 寻找和目标点相等的点
    /// </summary>
    public NavTreeNode_F2 FindTarget(NavTreeNode_F2 root, Vector3 target)
    {
        // The field targetNode itself is replaced by the result, or left null when nothing
        // matches.
        targetNode = null;

        FindNode(root, target);

        return targetNode;
    }

    public List<Vector3> CreateBestPath()
    {
        if (targetNode == null)
        {
            return null;
        }

        bestPath.Clear();

        FindBestPath(targetNode);

        // The walk runs from target to root, so reversing puts the root position at index 0 and
        // the first waypoint at index 1.
        bestPath.Reverse();

        return bestPath;
    }


    /// <summary>
    /// 检查当前点到路径第3个点的连线是否和障碍物相交，不相交的话移除多余节点
    /// </summary>
    /// <param name="selfPoint">当前位置</param>
    public Vector3 Cal_NextNavPoint(Vector3 selfPoint)
    {
        if (bestPath == null)
        {
            Debug.LogError("bestPath is null,请先执行UpdateNavTree");
            return Vector3.zero;
        }
        // Example: bestPath [root, A, B, T] with a clear line from selfPoint to B drops A, leaving
        // [root, B, T]. At most one waypoint goes per call, and nextPoint is only taken from index
        // 1 on a call that drops none.
        if (bestPath.Count > 2 && !Tools_F2.PolygonLineIsCross(selfPoint, bestPath[2], obstaclePoint))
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
    /// 寻找一条最优路径
    ///最好的路径
    /// </summary>
    void FindBestPath(NavTreeNode_F2 node)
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

        // The root has an empty parents list, so the walk ends at the check above.
        if (node.parents.Count == 1)
        {
            FindBestPath(node.parents[0]);
        }

        else
        {
            for (int i = 0; i < node.parents.Count; i++)
            {
                bool isBest = true;
                // The parent that is also a parent of all the others is walked, skipping them;
                // failing that, the first parent, which reached this node first.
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
                    // Example: parents [P, Q] where Q.parents contains P: for i = 0 every other
                    // parent lists P, so P is walked and Q is passed over.
                    FindBestPath(node.parents[i]);
                    return;
                }
            }
            FindBestPath(node.parents[0]);
        }

    }
}

/// <summary>
/// Links are one-way. parents gets no duplicates and is cleared before each build; so is nodeList,
/// which may hold duplicates within one build.
/// </summary>
public class NavTreeNode_F2
{
    //子节点-即点的邻接表
    public List<NavTreeNode_F2> nodeList = new List<NavTreeNode_F2>();

    //父节点
    public List<NavTreeNode_F2> parents = new List<NavTreeNode_F2>();

    //值
    public Vector3 value;

    public NavTreeNode_F2(Vector3 value)
    {
        this.value = value;
    }

    /// <summary>
    /// 和另外一个节点连通
    /// </summary>
    public void AddNode(NavTreeNode_F2 node)
    {
        if (!node.parents.Contains(this))
        {
            node.parents.Add(this);
        }

        nodeList.Add(node);
    }

    public void RemoveNode(NavTreeNode_F2 node)
    {
        // Only this node's side of the link is removed; the other node still lists this one in its
        // parents.
        nodeList.Remove(node);
    }

    /// <summary>
    /// 是否可以通过该点
    /// </summary>
    public bool HasNextNode()
    {
        if (nodeList.Count > 0)
        {
            return true;
        }

        return false;
    }
}
