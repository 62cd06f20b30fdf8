/*
 * Geometry helpers on the x–z plane that ignore y: a list copy, a test of whether a segment
 * crosses a polygon, and a point-in-polygon test. Polygons are ordered vertex lists, and the last
 * vertex is joined back to the first. The crossing test first fills VertextsEquation with a line z
 * = kx + b for each edge. It then compares the signs of the end points against these lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tools_F7 {

	/// <summary>
	/// Holds the edge line equations, rebuilt on each PolygonLineIsCross call.
	/// </summary>
	private static List<Dictionary<string, float>> VertextsEquation = new List<Dictionary<string, float>>();

	/// <summary>
	/// Shallow copy: Vector3 elements are copied as values, but reference elements stay shared; an
	/// empty origin gives an empty list.
	/// </summary>
	public static List<T> CopyList<T>(List<T> origin) {
        List<T> result = new List<T>();
        for (int i = 0; i < origin.Count; i++) {
            result.Add(origin[i]);
        }
        return result;
    }

	/// <summary>
    /// 判断线段和多边形是否交叉
    /// </summary>
    /// <param name="_line">线段</param>
    /// <param name="_vertexs">多边形</param>
    /// <returns></returns>
    public static bool PolygonLineIsCross(List<Vector3> _line, List<Vector3> _vertexs) {
        int nextPoint = 1;
        VertextsEquation.Clear();
        {
            for (int l_i = 0; l_i < _vertexs.Count; l_i++) {
                // On the last index nextPoint becomes -l_i, so the closing edge ends at the first
                // vertex.
                if (l_i == _vertexs.Count - 1) {
                    nextPoint = -l_i;
                }
                Vector3 l_dir = (_vertexs[l_i + nextPoint] - _vertexs[l_i]).normalized;
                float l_k = 0;
                float l_b = 0;
                // Vertical edges keep k = 0; the crossing test tells them by their equal x.
                if (l_dir.x == 0) {//竖线
                    
                }
                else {
                    l_k = l_dir.z / l_dir.x;
                    l_b = _vertexs[l_i].z - l_k * _vertexs[l_i].x;
                }
                Dictionary<string, float> l_dic = new Dictionary<string, float>();
                l_dic.Add("k", l_k);
                l_dic.Add("b", l_b);
                VertextsEquation.Add(l_dic);
            }
        }   
        nextPoint = 1;    
        // k and b are used only when dir.x is non-zero; for a segment parallel to z, the test
        // below compares x instead.
        Vector3 dir = (_line[0] - _line[1]).normalized;
        float k = dir.z / dir.x;
        float b = _line[0].z - k * _line[0].x;
        for (int i = 0; i < _vertexs.Count; i++) {
            if (i == _vertexs.Count - 1) {
                nextPoint = -i;
            }//顺时针转化过去
            // An edge counts when its ends lie on opposite sides of the segment's line or on it.
            // Example with square (0,0),(2,0),(2,2),(0,2) and segment (1,1)-(3,1): the line is z =
            // 1, and edge (2,0)-(2,2) gives (0-1)*(2-1) = -1. The x check gives (1-2)*(3-2) = -1,
            // so the result is true.
            if (dir.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i + nextPoint].x - _line[0].x) <= 0 : (_vertexs[i].z - (k * _vertexs[i].x + b)) * (_vertexs[i + nextPoint].z - (k * _vertexs[i + nextPoint].x + b)) <= 0) {
                // The segment's ends must then straddle the edge's line too. For a vertical edge
                // only x is compared.
                if (_vertexs[i + nextPoint].x == _vertexs[i].x) {
                    if ((_line[0].x - _vertexs[i].x) * (_line[1].x - _vertexs[i].x) <= 0) {
                        return true;
                    }
                }
                else if ((_line[0].z - (VertextsEquation[i]["k"] * _line[0].x + VertextsEquation[i]["b"])) * (_line[1].z - (VertextsEquation[i]["k"] * _line[1].x + VertextsEquation[i]["b"])) <= 0) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 判断线段和多边形是否交叉
    /// </summary>
    /// <param name="line_from">线段起点</param>
    /// <param name="line_to">线段终点</param>
    /// <param name="_point">多边形</param>
    /// <returns></returns>
    public static bool PolygonLineIsCross(Vector3 line_from, Vector3 line_to, List<Vector3> _point) {
        List<Vector3> _line = new List<Vector3>();
        _line.Add(line_from);
        _line.Add(line_to);
        return PolygonLineIsCross(_line, _point);
    }
    /// <summary>
    /// Ray casting along x: each edge that spans point.z is placed left or right of the point, and
    /// an odd count on either side means the point is inside.
    /// </summary>
    public static bool PolygonIsContainPoint(Vector3 point, List<Vector3> vertexs) {
        int leftNum = 0;//左方向穿越点数
        int rightNum = 0;//右方向穿越点数
        int nextPoint = 1;
        for (int i = 0; i < vertexs.Count; i++) {
            if (i == vertexs.Count - 1) {
                nextPoint = -i;
            }//顺时针转化过去
            // Half-open bounds count a vertex at exactly point.z on only one of its edges and skip
            // horizontal edges, which keeps k non-zero below.
            if ((point.z >= vertexs[i].z && point.z < vertexs[i + nextPoint].z) || (point.z < vertexs[i].z && point.z >= vertexs[i + nextPoint].z)) {
                Vector3 dir = (vertexs[i + nextPoint] - vertexs[i]);//当前Y向量
                if (dir.x == 0) {//线段线竖直线
                    if (vertexs[i].x < point.x) {
                        leftNum++;
                    }
                    else if (vertexs[i].x == point.x) {//为顶点跳过，顶点记一个Y向量次数
                        continue;
                    }
                    else {
                        rightNum++;
                    }
                }
                else {
                    // Normalizing only scales dir, so k is still the edge slope, and (point.z - b)
                    // / k below is the edge's x at the point's height.
                    dir = dir.normalized;
                    //取得X方向的斜率
                    float k = dir.z / dir.x;
                    //取得X方向上的+b
                    float b = vertexs[i].z - k * vertexs[i].x;
                    //根据斜率和+b求值
                    //比较横向坐标进行分别讨论对true次数进行计数
                    if ((point.z - b) / k < point.x) {//射线在  多边形左边照过去
                        leftNum++;
                    }
                    else if ((point.z - b) / k == point.x) {//重合
                        continue;
                    }
                    else {//射线在右边，照左边  右边照过去
                        rightNum++;
                    }

                }

            }
        }
        // Example with square (0,0),(2,0),(2,2),(0,2) and point (1,1): both horizontal edges are
        // skipped, x = 2 adds to rightNum and x = 0 adds to leftNum, so the result is true.
        if (leftNum % 2 != 0 || rightNum % 2 != 0) {
            return true;
        }
        return false;
    }
}
