/*
 * A graph node that holds a position, the nodes it links to in nodeList and the nodes that link to
 * it in parents. AddNode keeps both sides in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavTreeNode_F10  {
	public Vector3 value;												//节点值
	public List<NavTreeNode_F10> parents = new List<NavTreeNode_F10>();		
	public List<NavTreeNode_F10> nodeList = new List<NavTreeNode_F10>();

	public NavTreeNode_F10(Vector3 value) {
		this.value = value;
	}

	public void AddNode(NavTreeNode_F10 node) {
		if(!node.parents.Contains(this)) {
			// The parent is recorded only once, even if the same node is added more than once.
			node.parents.Add(this);
		}
		nodeList.Add(node);
	}

	public void RemoveNode(NavTreeNode_F10 node) {
		// Only the forward link goes; node keeps this in its parents.
		nodeList.Remove(node);
	}

	/// <summary>
	/// 是否含有下一个节点
	/// </summary>
	/// <returns><c>true</c>, if next node was helded, <c>false</c> otherwise.</returns>
	public bool HasNextNode(){
		if(nodeList.Count > 0) {
			return true;
		}
		return false;
	}
}
