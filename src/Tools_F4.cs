/*
 * Geometry helpers on the XZ plane that treat a list of points as a closed polygon, each point
 * joined to the next and the last to the first. PolygonLineIsCross first refills the static
 * VertextsEquation list with every edge's slope and intercept, then runs a two-sided straddle test
 * of the segment against each edge. PolygonIsContainPoint counts where a horizontal line through
 * the point crosses the edges to decide inside or outside. CopyList builds a new list with the
 * same elements.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tools_F4 {

    /// <summary>
    /// 复制一个List数组
    /// </summary>
    /// <typeparam name="T">任意类型</typeparam>
    /// <param name="origin">原始数组</param>
    /// <returns>相同的数组</returns>
    public static List<T> CopyList<T>(List<T> origin)
    {
        // Elements are added one by one, so reference-type items are shared by both lists while
        // value types such as Vector3 are copied.
        List<T> tmp = new List<T>();
        for (int i = 0; i < origin.Count; i++)
        {
            tmp.Add(origin[i]);
        }
        return tmp;
    }

    /// <summary>
    /// 计算线段是否与障碍物有交点
    /// </summary>
    /// <param name="_line">线段</param>
    /// <param name="_vertexs">障碍物顶点</param>
    /// <returns>线段和障碍物有没有交点</returns>
    public static bool PolygonLineIsCross(List<Vector3> _line, List<Vector3> _vertexs)
    {
        // On the last vertex nextPointNum becomes -i, so i + nextPointNum is 0; with 4 vertices,
        // edge 3 runs from vertex 3 to vertex 0.
        int nextPointNum = 1;
        // Edge lines z = k*x + b are rebuilt from _vertexs on every call.
        VertextsEquation.Clear();
        {
            for (int i = 0; i < _vertexs.Count; i++)
            {
                if (i == _vertexs.Count - 1)//表示是最后一个点，他的后一个点为list第一个点
                {
                    nextPointNum = -i;
                }
                Vector3 tmpVector = (_vertexs[i + nextPointNum] - _vertexs[i]).normalized;
                float k = 0f;
                float b = 0f;
                // Edges with no x change keep k and b at 0; the second loop tests those edges by x
                // and never reads these values.
                if (tmpVector.x == 0)
                {

                }
                else
                {
                    k = tmpVector.z / tmpVector.x;
                    b = _vertexs[i].z - k * _vertexs[i].x;
                }
                Dictionary<string, float> tmpDic = new Dictionary<string, float>();
                tmpDic.Add("k", k);
                tmpDic.Add("b", b);
                VertextsEquation.Add(tmpDic);
            }
        }

        nextPointNum = 1;
        // The segment's own line z = line_k*x + line_b; when the segment has no x change, the
        // check below compares x values instead of using line_k.
        Vector3 lineRoad = (_line[0] - _line[1]).normalized;
        float line_k = lineRoad.z / lineRoad.x;
        float line_b = _line[0].z - line_k * _line[0].x;
        for (int i = 0; i < _vertexs.Count; i++)
        {
            if (i == _vertexs.Count - 1)
            {
                nextPointNum = -i;
            }
            // First half of the straddle test: the edge's ends lie on opposite sides of, or on,
            // the segment's line when the product of their offsets is at most 0. Example: segment
            // (0,0)-(2,2) in x,z gives line_k 1, line_b 0; edge (0,2)-(2,0) gives offsets 2 and
            // -2, product -4.
            if (lineRoad.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i + nextPointNum].x - _line[0].x) <= 0 : (_vertexs[i].z - (line_k * _vertexs[i].x + line_b)) * (_vertexs[i + nextPointNum].z - (line_k * _vertexs[i + nextPointNum].x + line_b)) <= 0)
            {
                // Edges whose ends share x are tested by whether the segment's x range spans the
                // vertex x.
                if (_vertexs[i + nextPointNum].x == _vertexs[i].x)
                {
                    if ((_line[0].x - _vertexs[i].x) * (_line[1].x - _vertexs[i].x) <= 0)
                    {
                        return true;
                    }
                }
                else
                {
                    // Second half: the segment's ends straddle the edge's line. In the example the
                    // edge has k -1 and b 2, the segment ends give offsets -2 and 2, so true is
                    // returned; touching counts because of <= 0.
                    if ((_line[0].z - (VertextsEquation[i]["k"] * _line[0].x + VertextsEquation[i]["b"])) * (_line[1].z - (VertextsEquation[i]["k"] * _line[1].x + VertextsEquation[i]["b"])) <= 0)
                    {
                        return true;
                    }
                }
            }
        }
        // Reached when no edge passes both halves, including when _vertexs is empty.
        return false;
    }

    /// <summary>
    /// 计算线段是否与障碍物有交点
    /// </summary>
    /// <param name="line_from">线段左点</param>
    /// <param name="line_to">线段右点</param>
    /// <param name="_point">障碍物顶点坐标</param>
    /// <returns>线段和障碍物有没有交点</returns>
    public static bool PolygonLineIsCross(Vector3 line_from, Vector3 line_to, List<Vector3> _point)
    {
        // Packs the two points as _line[0] and _line[1] for the list overload.
        List<Vector3> _line = new List<Vector3>();
        _line.Add(line_from);
        _line.Add(line_to);
        return PolygonLineIsCross(_line, _point);
    }

    /// <summary>
    /// 检查一个Ｚ坐标障碍物是否包含了该点
    /// </summary>
    /// <param name="point">检测点坐标</param>
    /// <param name="vertexs">障碍物顶点坐标</param>
    /// <returns></returns>
    public static bool PolygonIsContainPoint(Vector3 point, List<Vector3> vertexs)
    {
        // a counts edge crossings left of point.x, b those to the right.
        int a = 0, b = 0;
        int num = 1;
        for (int i = 0; i < vertexs.Count; i++)
        {
            if (i == vertexs.Count - 1)
            {
                num = -i;
            }
            // Half-open z range: an edge counts only if point.z is at or above one end and below
            // the other, so a vertex shared by two edges is counted once and edges of equal z are
            // skipped.
            if (point.z >= vertexs[i].z && point.z < vertexs[i + num].z || point.z < vertexs[i].z && point.z >= vertexs[i + num].z)
            {
                Vector3 tmpLine = vertexs[i + num] - vertexs[i];
                // An edge with no x change crosses at its own x; a point exactly on it adds to
                // neither count.
                if (tmpLine.x == 0)
                {
                    if (vertexs[i].x < point.x)
                    {
                        a += 1;
                    }
                    else if (vertexs[i].x == point.x)
                    {
                    }
                    else
                    {
                        b += 1;
                    }
                }
                else
                {
                    tmpLine = tmpLine.normalized;
                    float k = tmpLine.z / tmpLine.x;
                    float b_ = vertexs[i].z - k * vertexs[i].x;
                    // Crossing x is solved from z = k*x + b_; k is never 0 here, since edges whose
                    // ends share z never pass the range check.
                    if ((point.z - b_) / k < point.x)
                    {
                        a += 1;
                    }
                    else if ((point.z - b_) / k == point.x)
                    {
                        continue;
                    }
                    else
                    {
                        b += 1;
                    }
                }
            }
        }
        // Example: square (0,0),(2,0),(2,2),(0,2) in x,z and point (1,1): both horizontal edges
        // are skipped, the edge at x 2 adds to b and the edge at x 0 adds to a, so a is 1 and true
        // is returned; for (3,1), a is 2 and b is 0, giving false.
        if (a % 2 != 0 || b % 2 != 0)//表示有交点，无论单边双边
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //障碍物边的线性方程组集出
    static List<Dictionary<string, float>> VertextsEquation = new List<Dictionary<string, float>>();
}
