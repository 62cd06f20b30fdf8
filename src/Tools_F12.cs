using UnityEngine;
using System.Collections.Generic;

public class Tools_F12{
	/// <summary>
	/// One edge line z = k*x + b per vertex, rebuilt on each PolygonLineIsCross call.
	/// </summary>
	private static List<Dictionary<string,float>> VertextsEquation = new List<Dictionary<string,float>>();
	public static List<T> CopyList<T>(List<T> origin){
		List<T> newList = new List<T> ();
		for(int i =0;i<origin.Count;i++){
			newList.Add (origin[i]);
		}
		return newList;
	}

	/// <summary>
	/// The edge lines are rebuilt from the vertex list passed on each call.
	/// </summary>
	public static bool PolygonLineIsCross(List<Vector3> _line,List<Vector3> _vertexs){
		int j = 1;
		VertextsEquation.Clear();
		{
			for(int i =0;i<_vertexs.Count;i++){
				// The last vertex pairs with vertex 0: with 4 vertices, i=3 gives j=-3 and i+j=0.
				if(i==_vertexs.Count-1){
					j = -i;
				}
				Vector3 dir = (_vertexs[i+j]-_vertexs[i]).normalized;
				float k = 0;
				float b = 0;
				if (dir.x == 0) {
				} else {
					k = dir.z/dir.x;
					b = _vertexs[i].z - k * _vertexs[i].x;
				}
				Dictionary<string,float> temp = new Dictionary<string,float> ();
				temp.Add ("k",k);
				temp.Add ("b",b);
				VertextsEquation.Add (temp);
			}
		}
		j = 1;
		Vector3 dir2 = (_line[0]-_line[1]).normalized;
		float k1 = dir2.z/dir2.x;
		float b1 = _line[0].z - k1*_line[0].x;
		for(int i =0;i<_vertexs.Count;i++){
			if(i==_vertexs.Count-1){
				j = -i;
			}

			// A product of zero or less means the edge's ends lie on opposite sides of the
			// segment's line, or on it.
			if(dir2.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i+j].x - _line[0].x) <= 0 : (_vertexs[i].z - (k1*_vertexs[i].x+b1))*(_vertexs[i+j].z - (k1*_vertexs[i+j].x+b1))<=0){//包含等于
				//在直线的两侧
				if(_vertexs[i+j].x == _vertexs[i].x){
					// An edge whose ends share x is checked by x alone: the segment's ends must
					// lie on either side of the edge's x.
					if((_line[0].x - _vertexs[i].x)*(_line[1].x - _vertexs[i].x)<=0){//考虑临界值（等于0情况）
						return true;
					}
				}else{
					// The segment's ends must lie on opposite sides of the edge line, or on it.
					if((_line[0].z - (VertextsEquation[i]["k"]*_line[0].x +VertextsEquation[i]["b"]))*(_line[1].z - (VertextsEquation[i]["k"]*_line[1].x +VertextsEquation[i]["b"]))<=0){
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool PolygonLineIsCross(Vector3 line_from,Vector3 line_to,List<Vector3> _point){
		List<Vector3> _line = new List<Vector3> ();
		_line.Add (line_from);
		_line.Add (line_to);
		return PolygonLineIsCross (_line,_point);
	}
	// 射线法
	public static bool PolygonIsContainPoint(Vector3 point,List<Vector3> vertexs){
		// Casts a ray along x in the XZ plane and sorts crossings left and right of the point; an
		// odd count on either side means inside. Unit square, point (0.5,0.5): one left, one
		// right, inside.
		int countLeft = 0;//射线穿过的边的数量，如果为奇数，那么当前的point点就在多边形内部,(x,y) 射线为向右的水平射线， (y=numY)
		int countRight = 0;

		int j = 1;
		for (int i = 0; i < vertexs.Count; i++) {
			if (i == vertexs.Count - 1) {
				j = -i;
			}
			//在边的两个端点y值范围内
			//抛弃边的起始端点波谷的情况(如果虽为波谷但是水平距离不小于(v小于)point到y+camheit直线的交点水平距离的话还可以，比如右侧突出了下来)

			if ((point.z >= vertexs [i].z && point.z < vertexs [i + j].z) ||(point.z < vertexs [i].z && point.z >= vertexs [i + j].z)) {//射线开始点
				// Only edges whose half-open z range holds point.z get here, so a vertex shared by
				// two edges is counted once.
				Vector3 dir = vertexs [i+j] - vertexs [i];
				if (dir.x == 0) {
					if (vertexs [i].x < point.x) {
						countLeft++;
					}else if(vertexs [i].x == point.x){
						continue;
					} else {
						countRight++;
					}
				}else{
					dir = dir.normalized;
					float k = dir.z/dir.x;
					float b = vertexs [i].z - k * vertexs [i].x;
					//不用写除数不为零的情况，上步已确定
					if((point.z - b)/k<point.x){
						// (point.z - b)/k is the edge's x at the point's z: edge (0,0)-(2,4) gives
						// k=2, b=0, so z=2 meets at x=1.
						countLeft++;
						continue;
					}
					else if((point.z - b)/k == point.x){//当前的边穿过点
						continue;
					}else{
						countRight ++;
						continue;
					}	
				}
			}
		}
		if (countLeft % 2 != 0 || countRight % 2 != 0) {//有余数表示是奇数，点在多边形内部
			return true;
		}
		return false;
	}
}
