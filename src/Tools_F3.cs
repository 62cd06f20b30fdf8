/*
 * Geometry helpers on the x–z plane that ignore y: a segment-versus-polygon crossing test and an
 * even-odd point-in-polygon test. Both walk edges by pairing vertex i with i+inext, where inext
 * becomes -i on the last vertex so the final edge closes back to vertex 0. The crossing test
 * rebuilds the static VertextsEquation on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tools_F3
{
    /// <summary>
    /// Edge slopes and intercepts, rebuilt from the polygon passed on each PolygonLineIsCross call.
    /// </summary>
    private static List<Dictionary<string, float>> VertextsEquation = new List<Dictionary<string, float>>();
    public static List<T> CopyList<T>(List<T> origin)
    {
        List<T> r = new List<T>();
        for (int i = 0; i < origin.Count; i++) r.Add(origin[i]);
        return r;
    }
    /// <summary>
    /// 获取一条线跟一个多边形线的交点
    /// </summary>
    public static bool PolygonLineIsCross(List<Vector3> _line, List<Vector3> _vertexs)
    {
        int inext = 1;
        //把现有线转换成方程式(每次按传入的多边形)
        VertextsEquation.Clear();
        {
            for (int i = 0; i < _vertexs.Count; i++)
            {
                if (i == _vertexs.Count - 1)
                {
                    inext = -i;
                }
                Vector3 dir = (_vertexs[i + inext] - _vertexs[i]).normalized;
                float k = 0;
                float b = 0;
                // An edge with no x step keeps k and b at 0; that entry is never read, because the
                // vertical-edge branch below handles such an edge first.
                if (dir.x != 0)
                {
                    k = dir.z / dir.x;
                    b = _vertexs[i].z - k * _vertexs[i].x;
                }
                Dictionary<string, float> line = new Dictionary<string, float>();
                line.Add("k", k);
                line.Add("b", b);
                VertextsEquation.Add(line);
            }
        }
        inext = 1;
        Vector3 d = (_line[0] - _line[1]).normalized;
        // When d.x is 0, float division yields an infinite or NaN slope without throwing, and the
        // test below compares x instead.
        float dk = d.z / d.x;
        float db = _line[0].z - dk * _line[0].x;
        for (int i = 0; i < _vertexs.Count; i++)
        {
            if (i == _vertexs.Count - 1)
            {
                inext = -i;
            }
            // Skips the edge unless its ends lie on opposite sides of, or on, the segment's
            // infinite line; the check below asks the reverse, so touching counts. Example:
            // segment (0,0)-(2,2) in x,z has slope 1 and offset 0, and edge (0,2)-(2,0) gives
            // offsets 2 and -2. The edge line z = -x + 2 then gives the segment offsets -2 and 2,
            // so it crosses.
            if (!(d.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i + inext].x - _line[0].x) <= 0 : (_vertexs[i].z - (dk * _vertexs[i].x + db)) * (_vertexs[i + inext].z - (dk * _vertexs[i + inext].x + db)) <= 0))
            {
                continue;
            }
            // An edge whose ends share x is tested only by whether the line's ends sit on opposite
            // sides of the vertex's x.
            if (_vertexs[i + inext].x == _vertexs[i].x)
            {
                if ((_line[0].x - _vertexs[i].x) * (_line[1].x - _vertexs[i].x) <= 0)
                {
                    return true;
                }
                continue;
            }
            if ((_line[0].z - (VertextsEquation[i]["k"] * _line[0].x + VertextsEquation[i]["b"])) * (_line[1].z - (VertextsEquation[i]["k"] * _line[1].x + VertextsEquation[i]["b"])) <= 0)
            {
                return true;
            }
        }
        return false;
    }
    public static bool PolygonLineIsCross(Vector3 line_from, Vector3 line_to, List<Vector3> _point)
    {
        List<Vector3> l = new List<Vector3>();
        l.Add(line_from);
        l.Add(line_to);
        return PolygonLineIsCross(l, _point);
    }

    /// <summary>
    /// 返回点是否在多边形内
    /// </summary>
    public static bool PolygonIsContainPoint(Vector3 point, List<Vector3> vertexs)
    {
        //用目标点的z和多边形的每条边的z进行比较；
        //如在区间内则表明和这条边相交
        int intersectionsLeft = 0;
        int intersectionsRight = 0;
        int inext = 1;
        for (int i = 0; i < vertexs.Count; i++)
        {
            if (i == vertexs.Count - 1)
            {
                inext = -i;
            }
            // The z range is half-open: an edge counts when point.z is at its lower end but not at
            // its upper end, so horizontal edges never count.
            if (point.z >= vertexs[i].z && point.z < vertexs[i + inext].z || point.z < vertexs[i].z && point.z >= vertexs[i + inext].z)
            {
                Vector3 dirVertex = vertexs[i + inext] - vertexs[i];
                //当dirVertex.x == 0即这条线是平行于Z轴的时候，不需要进行计算(为了避免出现除0异常)
                if (dirVertex.x == 0)
                {
                    if (vertexs[i].x < point.x)
                    {
                        intersectionsLeft++;
                        continue;
                    }
                    if (vertexs[i].x == point.x)
                    {
                        continue;
                    }
                    intersectionsRight++;
                    continue;
                }
                //通过线性关系得到设方程解得出给定的z值在多边的左边的还是右边
                dirVertex = dirVertex.normalized;
                float k = dirVertex.z / dirVertex.x;
                float b = vertexs[i].z - k * vertexs[i].x;
                // Solves z = kx + b for the edge's x at point.z and tallies that crossing left or
                // right of the point; an exact hit is skipped.
                if ((point.z - b) / k < point.x)
                {
                    intersectionsLeft++;
                    continue;
                }


                if ((point.z - b) / k == point.x)
                {
                    continue;
                }
                intersectionsRight++;
            }
        }
        //等于0表示在不在多边形内
        //不等于0表示在多边形内
        if (intersectionsLeft % 2 != 0 || intersectionsRight % 2 != 0)
        {
            return true;
        }
        return false;
    }
}
