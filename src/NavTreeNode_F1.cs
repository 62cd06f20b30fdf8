/*
 * A graph node holding a position, its outgoing links in nodeList and its back-links in parents.
 * AddNode adds this node to the target's parents at most once, but appends to nodeList on every
 * call. RemoveNode drops the first matching forward link and leaves parents unchanged.
 */
using UnityEngine;
using System.Collections.Generic;


    /// <summary>
    /// 简化的导航树类
    /// </summary>
    public class NavTreeNode_F1
    {   
        //当前节点的值
        public Vector3 value;
        //父节点
        public List<NavTreeNode_F1> parents = new List<NavTreeNode_F1>();
        //连接的子节点
        public List<NavTreeNode_F1> nodeList = new List<NavTreeNode_F1>();
        public NavTreeNode_F1(Vector3 value)
        {
            this.value = value;
        }
        public void AddNode(NavTreeNode_F1 node)
        {
            if (!node.parents.Contains(this))
            {
                node.parents.Add(this);
            }
            nodeList.Add(node);
        }
        public void RemoveNode(NavTreeNode_F1 node)
        {
            nodeList.Remove(node);
        }
        public bool HasNextNode()
        {
            if(nodeList.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
