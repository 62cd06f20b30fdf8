/*
 * Steers toward a target past an obstacle outline by building a tree of mutually visible candidate
 * positions and tracing the best path from the target back to the start. Each
 * UpdateNavTree(Vector3) call either heads straight for the target when nothing blocks the
 * segment, or reuses the path. The tree is rebuilt first only if the target changed. Nodes in
 * m_all_NavNode carry their own parents and nodeList links, which are cleared before every
 * rebuild, and nextPoint holds the chosen waypoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavTree_F8 {
    List<NavTreeNode_F8> m_all_NavNode = new List<NavTreeNode_F8>(); //nav point collection
    List<Vector3> obstaclePoint;//障碍区域点[X顺时针]
    List<Vector3> m_navPoint; //行走点
    List<Vector3> bestPath = new List<Vector3>();
    /// <summary>
    /// Current target; it is also a member of m_all_NavNode, which is how the tree can reach it.
    /// </summary>
    NavTreeNode_F8 targetNode;
    /// <summary>
    /// Target position at the last rebuild, compared against the current target to decide whether
    /// to rebuild.
    /// </summary>
    Vector3 navPosition;
    NavTreeNode_F8 rootNode;
    public Vector3 nextPoint;
    public NavTree_F8(NavTreeNode_F8 targetNode, List<Vector3> obstaclePoint) {
        SetTargetNode(targetNode);
        this.obstaclePoint = obstaclePoint;
    }

    public NavTree_F8(NavTreeNode_F8 targetNode, List<Vector3> obstaclePoint, List<Vector3> navPoint) {
        this.obstaclePoint = obstaclePoint;
        SetTargetNode(targetNode);
        InitNavNode(navPoint);
    }

    public NavTree_F8(List<Vector3> obstaclePoint, List<Vector3> navPoint) {
        this.obstaclePoint = obstaclePoint;
        InitNavNode(navPoint);
    }

    void SetTargetNode(NavTreeNode_F8 target)
    {
        if (target == null) return;
        // Only one target node lives in the candidate list at a time; a null argument changes
        // nothing.
        if (m_all_NavNode.Count > 0 && m_all_NavNode.Contains(targetNode))
        {
            m_all_NavNode.Remove(targetNode);
        }
        targetNode = target;
        m_all_NavNode.Add(targetNode);
    }

    public void SetTargetNode(Vector3 target) {
        // Repeating the current position is ignored, which keeps the built path; any other
        // position forces a rebuild on the next update.
        if (targetNode != null && target == targetNode.value) {
            return;
        }
        SetTargetNode(new NavTreeNode_F8(target));
    }

    public void UpdateNavTree(Vector3 root) {
        //判断射线一段是否与障碍相交,没有相交的话，直接走向目标终点
        if (!Tools_F8.PolygonLineIsCross(root, targetNode.value, obstaclePoint)) {
            nextPoint = targetNode.value;
            return;
        }
        //目标点发生变化的话，重新寻路
        if (rootNode == null || navPosition != targetNode.value) {
            rootNode = new NavTreeNode_F8(root); //init root Node            
            // The rebuild starts from clean links; otherwise old children would make HasNextNode
            // skip expansion and old parents would reject valid links.
            ClearParentNode();
            //更新寻路树
            UpdateNavTree(rootNode);
            //计算最佳路线，并且反转列表
            CreateBestPath();
        }
        //保存目前寻路目标点
        navPosition = targetNode.value;
        //计算下一个寻路点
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

    void UpdateNavTree(NavTreeNode_F8 root) {
        if (targetNode == null) {
            Debug.LogError("NavTree->Please init targetNode! targetNode is null");
            return;
        }
        //查找root的联通节点
        // A node is expanded once a build: expanding it again could go round a loop for ever.
        if (root.HasNextNode()) return;
        // Candidates include root's parents, filtered out below.
        List<NavTreeNode_F8> connectedPoint = FindConnectedPoint(root);
        //对于找到的联通点
        for (int i = 0; i < connectedPoint.Count; i++) {
            // Linking all children before recursing puts root into each child's parents, so a
            // child never adds root back as its own child.
            if (!root.parents.Contains(connectedPoint[i])) {
                root.AddNode(connectedPoint[i]);
            }
        }
        //深度递归获取联通点
        for (int i = 0; i < connectedPoint.Count; i++) {
            if (!root.parents.Contains(connectedPoint[i])) {
                UpdateNavTree(connectedPoint[i]);
            }
        }
    }


    public void InitNavNode(List<Vector3> all_NavPoint) {
        for (int i = 0; i < all_NavPoint.Count; i++)
        {
            m_all_NavNode.Add(new NavTreeNode_F8(all_NavPoint[i]));
        }
    }

    public List<NavTreeNode_F8> FindConnectedPoint(NavTreeNode_F8 node) {
        List<NavTreeNode_F8> connectedPoint = new List<NavTreeNode_F8>();
        // Cost grows with the candidate count, one PolygonLineIsCross check per node.
        for (int i = 0; i < m_all_NavNode.Count; i++)
        {
            //和自己的判断跳过
            if (m_all_NavNode[i] == node)
            {
                continue;
            }
            
            if (!Tools_F8.PolygonLineIsCross(node.value, m_all_NavNode[i].value, obstaclePoint))
            {
                connectedPoint.Add(m_all_NavNode[i]);
            }
        }
        return connectedPoint;
    }

    void FindNode(NavTreeNode_F8 root, Vector3 target) {
        if (root == null) return;
        // Later matches overwrite earlier ones, so the last node found depth-first at that
        // position is kept.
        if (root.value == target) {
            targetNode = root;
        }
        for (int i = 0; i < root.nodeList.Count; i++) {
            FindNode(root.nodeList[i], target);
        }
    }

    public NavTreeNode_F8 FindTarget(NavTreeNode_F8 root, Vector3 target) {
        // Overwrites the tree's target field, so a failed search leaves it null.
        targetNode = null;
        FindNode(root, target);
        return targetNode;
    }

    public List<Vector3> CreateBestPath() {
        if (targetNode == null) {
            return null;
        }
        bestPath.Clear();
        FindBestPath(targetNode);
        //路径数据反转
        bestPath.Reverse();

        return bestPath;
    }

    /// <summary>
    /// 计算最近的寻路点
    /// </summary>
    public Vector3 Cal_NextNavPoint(Vector3 selfPoint) {
        if (bestPath == null)
        {
            Debug.LogError("bestPath is null,请先执行UpdateNavTree");
            return Vector3.zero;
        }
        // Skips the next waypoint whenever the one after it is already visible. For [S, A, B, T]
        // seen from a point with a clear line to B, A is removed; nextPoint changes only on a
        // later call.
        if (bestPath.Count > 2 && !Tools_F8.PolygonLineIsCross(selfPoint, bestPath[2], obstaclePoint))
        {
            bestPath.RemoveAt(1);
        }
        else if (bestPath.Count > 1)
        {
            // With only [S] there is no waypoint, and nextPoint is left as before.
            nextPoint = bestPath[1];
        }

        return nextPoint;
    }

    void FindBestPath(NavTreeNode_F8 node) {
        if (node == null) return;
        bestPath.Add(node.value);
        //记录下来,直到根节点为止
        if (node.parents == null || node.parents.Count == 0) {
            return;
        }
        if (node.parents.Count == 1) {
            FindBestPath(node.parents[0]);
        }
        else {
            // Looks for a parent that every other parent lists as its own parent, which is a
            // shortcut over the others.
            for (int i = 0; i < node.parents.Count; i++) {
                bool next = true;
                for (int k = 0; k < node.parents.Count; k++)
                {
                    if (k == i || node.parents[k].parents.Contains(node.parents[i]))
                    {
                        continue;
                    }
                    else
                    {
                        next = false;
                    }
                }
                if (next) {
                    FindBestPath(node.parents[i]);
                    return;
                }
            }
            // No parent qualified, so the earliest-linked parent is used.
            FindBestPath(node.parents[0]);
        }
    }
}
public class NavTreeNode_F8 {
    public Vector3 value;
    public List<NavTreeNode_F8> parents = new List<NavTreeNode_F8>();
    public List<NavTreeNode_F8> nodeList = new List<NavTreeNode_F8>();
    public NavTreeNode_F8(Vector3 value) {
        this.value = value;
    }

    public void AddNode(NavTreeNode_F8 node) {
        // A child never lists the same parent twice.
        if (!node.parents.Contains(this)) {
            node.parents.Add(this);
        }
        nodeList.Add(node);
    }

    public void RemoveNode(NavTreeNode_F8 node) {
        // Leaves the child's parents list untouched.
        nodeList.Remove(node);
    }

    public bool HasNextNode() {
        // An empty child list means the node has not been expanded yet, or has no visible
        // neighbour outside its parents.
        if (nodeList.Count > 0) {
            return true;
        }
        return false;
    }
}
