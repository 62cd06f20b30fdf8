/*
 * Geometry helpers on the x–z plane that ignore y: a list copy, a test of whether a segment
 * crosses a polygon, and a ray-casting point-in-polygon test. Polygons are ordered vertex lists,
 * and the last vertex is joined back to the first. The crossing test stores a line z = kx + b for
 * each edge in VertextsEquation before it compares signs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tools_F8 {

	//拷贝集合
	public static List<T> CopyList<T>(List<T> origin){
		// Shallow copy: Vector3 elements are copied as values, and an empty origin gives an empty
		// list.
		List<T> newList = new List<T> ();
		for ( int i = 0; i < origin.Count; i ++ ) {
			newList.Add (origin [i] );
		}
		return newList ;
	}

	//线段是否和多边形相交
	public static bool PolygonLineIsCross(List<Vector3> _line, List<Vector3> _vertexs ){
		int j = 1 ;
		// The edge lines are rebuilt from the polygon passed on every call.
		VertextsEquation.Clear();
		{
			for (int i = 0; i < _vertexs.Count; i++) {
				if (i == _vertexs.Count - 1) {
					// On the last index j becomes -i, so the closing edge ends at vertex 0.
					j = -i;
				}
				Vector3 direction = (_vertexs [i + j] - _vertexs [i]).normalized;
				float k = 0f;
				float b = 0f;
				// A vertical edge is stored with k = 0 and b = 0; the crossing test below tells
				// it by its equal x.
				if (direction.x == 0f) {

				} else {
					k = direction.z / direction.x;
					b = _vertexs [i].z - k * _vertexs [i].x;
				}
				Dictionary<string,float> itemData = new Dictionary<string, float> ();
				itemData.Add ("k", k);
				itemData.Add ("b", b);
				VertextsEquation.Add (itemData);
			}
		}
		j=1;
		Vector3 direction_ = (_line [0] - _line [1]).normalized;
		float k_ = direction_.z / direction_.x;
		float b_ = _line [0].z - k_ * _line [0].x;
		for ( int i = 0; i < _vertexs.Count; i ++ ) {
			if (i == _vertexs.Count - 1) {
				j = -i;
			}
			// Example with square (0,0),(2,0),(2,2),(0,2) and segment (1,1)-(3,1): the line z = 1
			// splits edge (2,0)-(2,2) with product -1, and the x check gives (1-2)*(3-2) = -1, so
			// the result is true.
			if ( direction_.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i+j].x - _line[0].x) <= 0 : ( _vertexs[i].z - ( k_ * _vertexs[i].x + b_ ) ) * ( _vertexs[i+j].z - ( k_ * _vertexs[i+j].x + b_ ) ) <= 0f ) {
				if ( _vertexs[i+j].x == _vertexs[i].x ) {
					if ( ( _line[0].x - _vertexs[i].x ) * ( _line[1].x - _vertexs[i].x ) <= 0 ) {
						return true ;
					}
				} else {
					if ( ( _line [0].z - ( VertextsEquation [i] ["k"] * _line [0].x + VertextsEquation [i] ["b"] ) ) * ( _line [1].z - ( VertextsEquation [i] ["k"] * _line [1].x + VertextsEquation [i] ["b"] ) ) <= 0f ){
						return true ;
					}
				}
			}
		}
		return false ;
	}
	public static bool PolygonLineIsCross(Vector3 line_from, Vector3 line_to, List<Vector3> _point ){
		List<Vector3> lineVertex = new List<Vector3> ();
		lineVertex.Add (line_from);
		lineVertex.Add (line_to);
		return PolygonLineIsCross (lineVertex, _point);
	}


	/// <summary>
	/// Entry i holds the edge from vertex i to the next one; only PolygonLineIsCross writes and
	/// reads it.
	/// </summary>
	static List<Dictionary<string,float>> VertextsEquation = new List<Dictionary<string,float>> ();
	//点是否在多边形内部
	public static bool PolygonIsContainPoint(Vector3 point, List<Vector3> vertexs ){
		int intersectionCountLeft = 0 ;
		int intersectionCountRight = 0 ;
		int j = 1;
		for ( int i = 0; i < vertexs.Count; i ++ ) {
			if ( i == vertexs.Count - 1 ) {
				j = -i ;
			}
			// Half-open bounds count a vertex at exactly point.z on only one edge and skip
			// horizontal edges, which keeps k non-zero.
			if ( ( point.z >= vertexs [i].z && point.z < vertexs [i + j].z ) || ( point.z < vertexs [i].z && point.z >= vertexs [i + j].z ) ) {
				Vector3 direction = vertexs [i + j] - vertexs[i] ;
				if (direction.x == 0) {
					if (vertexs [i].x < point.x) {
						intersectionCountLeft++;
						continue;
					} else if (vertexs [i].x == point.x) {
						continue;
					} else {
						intersectionCountRight++;
						continue;
					}
				}else{
					direction = direction.normalized;
				}
				float k = direction.z / direction.x;
				float offset = vertexs [i].z - k * vertexs [i].x;
				if ((point.z - offset) / k < point.x) {
					intersectionCountLeft++;
				} else if((point.z - offset) / k == point.x){
					continue;
				} else {
					intersectionCountRight++;
				}
			}
		}
		// An odd number of crossings on either side of the point means the point is inside.
		if ( intersectionCountLeft % 2 != 0 || intersectionCountRight % 2 != 0 ) {
			return true;
		} else {
			return false;
		}
	}
}
