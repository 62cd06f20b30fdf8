using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A waypoint; parents and nodeList hold its links in both directions.
/// </summary>
public class NavTreeNode_F5
{
	/// <summary>
	/// 节点存储的实际值
	/// </summary>
	public Vector3 value;

	/// <summary>
	/// 父节点
	/// </summary>
	public List<NavTreeNode_F5> parents = new List<NavTreeNode_F5>();

	/// <summary>
	/// 子节点
	/// </summary>
	public List<NavTreeNode_F5> nodeList = new List<NavTreeNode_F5>();

	/// <summary>
	/// 在初始化的时候会把值赋予值
	/// </summary>
	/// <param name="value"></param>
	public NavTreeNode_F5(Vector3 value)
	{
		this.value = value;
	}

	/// <summary>
	/// 新增子节点
	/// </summary>
	/// <param name="node"></param>
	public void AddNode(NavTreeNode_F5 node)
	{
		// The parent link is added only once, but nodeList takes the child on every call.
		if (!node.parents.Contains(this))
		{
			node.parents.Add(this);
		}

		nodeList.Add(node);
	}

	/// <summary>
	/// 移除子节点
	/// </summary>
	/// <param name="node"></param>
	public void RemoveNode(NavTreeNode_F5 node)
	{
		// Leaves the child's parents list as it is.
		nodeList.Remove(node);
	}

	/// <summary>
	/// 判断是否含有子孙节点     叶子节点没有
	/// </summary>
	/// <returns></returns>
	public bool HasNextNode()
	{
		if (nodeList.Count > 0)
		{
			return true;
		}

		return false;
	}
}
