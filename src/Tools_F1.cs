/*
 * Plane geometry on the x–z plane for outlines given as ordered vertex lists whose last vertex
 * joins back to the first; y is ignored. PolygonIsContainPoint counts the crossings of a
 * horizontal line through the point, on each side of it. PolygonLineIsCross refills the static
 * VertextsEquation with each edge's line z = k*x + b. It then tests every edge against the segment
 * both ways.
 */
using System.Collections.Generic;
using UnityEngine;


    /// <summary>
    /// 工具类
    /// </summary>
    public class Tools_F1
    {
        /// <summary>
        /// Per-edge k and b, rebuilt from the outline passed on each PolygonLineIsCross call.
        /// </summary>
        private static List<Dictionary<string, float>> VertextsEquation = new List<Dictionary<string, float>>();


        /// <summary>
        ///拷贝一份list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="origin"></param>
        /// <returns></returns>
        public static List<T> CopyList<T>(List<T> origin)
        {
            // The new list has the same elements in the same order; reference-type elements are
            // shared, not cloned.
            List<T> temp = new List<T>();
            for (int i = 0; i < origin.Count; i++)
            {
                temp.Add(origin[i]);
            }
            return temp;
        }


        /// <summary>
        /// 判断线相交
        /// </summary>
        /// <param name="_line">线的起点和终点关键点</param>
        /// <param name="_vertexs">路障集合的多边形关键点</param>
        /// <returns>是否相交</returns>
        public static bool PolygonLineIsCross(List<Vector3> _line, List<Vector3> _vertexs)
        {
            // nextPoint steps to the next vertex; on the last one it is -i, so i + nextPoint wraps to
            // 0 and closes the outline, e.g. 3 + (-3) = 0.
            int nextPoint = 1;
            // After the loop, entry i holds the line of the edge from vertex i to the next,
            // matching the index used in the second loop.
            VertextsEquation.Clear();
            {
                for (int i = 0; i < _vertexs.Count; i++)
                {
                    if (i == _vertexs.Count - 1)
                    {
                        nextPoint = -i;
                    }
                    Vector3 t1 = (_vertexs[i + nextPoint] - _vertexs[i]).normalized;
                    float k = 0;
                    float b = 0;
                    if (t1.x == 0)
                    {
                        //斜率是无穷大；
                    }
                    else
                    {
                        // The unit vector keeps the raw edge's ratio: (0,0,0) to (2,0,1) gives k =
                        // 0.5, b = 0. Vertical edges keep k = 0, b = 0 and are told apart by
                        // their equal x.
                        k = t1.z / t1.x;
                        b = _vertexs[i].z - k * _vertexs[i].x;
                    }
                    Dictionary<string, float> _t = new Dictionary<string, float>();
                    _t.Add("k", k);
                    _t.Add("b", b);
                    VertextsEquation.Add(_t);
                }
            }

            nextPoint = 1;
            // k1 and b1 give the segment's full line z = k1*x + b1. They are used only when t.x is
            // not 0; otherwise x values are compared.
            Vector3 t = (_line[0] - _line[1]).normalized;

            float k1 = t.z / t.x;
            float b1 = _line[0].z - k1 * _line[0].x;
            for (int i = 0; i < _vertexs.Count; i++)
            {
                if (i == _vertexs.Count - 1)
                {
                    nextPoint = -i;
                }
                // An edge can meet the segment's line only if its two ends lie on opposite sides
                // of it, or on it, so the product of their offsets is at most 0. Example: for the
                // line z = 0 and the edge (1,0,-1) to (1,0,2), the offsets -1 and 2 give -2.
                if (t.x == 0 ? (_vertexs[i].x - _line[0].x) * (_vertexs[i + nextPoint].x - _line[0].x) <= 0 : (_vertexs[i].z - (k1 * _vertexs[i].x + b1)) * (_vertexs[i + nextPoint].z - (k1 * _vertexs[i + nextPoint].x + b1)) <= 0)
                {
                    // Edges with equal x at both ends kept k = 0 and b = 0, so here the segment's
                    // ends must straddle or touch that x instead.
                    if (_vertexs[i + nextPoint].x == _vertexs[i].x)
                    {
                        if ((_line[0].x - _vertexs[i].x) * (_line[1].x - _vertexs[i].x) <= 0)
                        {
                            return true;
                        }
                    }
                    else if ((_line[0].z - (VertextsEquation[i]["k"] * _line[0].x + VertextsEquation[i]["b"])) * (_line[1].z - (VertextsEquation[i]["k"] * _line[1].x + VertextsEquation[i]["b"])) <= 0)
                    {
                        // Both ways passed: the edge straddles the segment's line and the segment
                        // straddles the edge's line. Zero offsets count, so touching at an end or
                        // a vertex also returns true.
                        return true;
                    }
                }
            }
            // No edge passed both tests; an empty vertex list also ends here.
            return false;
        }

        /// <summary>
        /// 判断线相交
        /// </summary>
        /// <param name="line_from">线的起点</param>
        /// <param name="line_to">线的终点</param>
        /// <param name="_point">路障集合的多边形关键点</param>
        /// <returns></returns>
        public static bool PolygonLineIsCross(Vector3 line_from, Vector3 line_to, List<Vector3> _point)
        {
            List<Vector3> temp = new List<Vector3>() { line_from, line_to };
            return PolygonLineIsCross(temp, _point);
        }


        /// <summary>
        /// 判断点 是否在 多边形 内
        /// </summary>
        /// <param name="point"></param>
        /// <param name="vertexs"></param>
        public static bool PolygonIsContainPoint(Vector3 point, List<Vector3> vertexs)
        {

            // These count crossings of the horizontal line through point that lie to its left or
            // right.
            int Left = 0;
            int Right = 0;
            int nextPoint = 1;
            for (int i = 0; i < vertexs.Count; i++)
            {
                if (i == vertexs.Count - 1)
                {
                    nextPoint = -i;
                }
                // Half-open z range: an edge counts only if point.z is at or above one end and
                // below the other. A shared vertex is counted once, and horizontal edges are
                // skipped, so k1 below is never 0.
                if (!((point.z >= vertexs[i].z && point.z < vertexs[i + nextPoint].z) || (point.z < vertexs[i].z && point.z >= vertexs[i + nextPoint].z)))
                {
                    continue;
                }
                Vector3 t = vertexs[i + nextPoint] - vertexs[i];
                if (t.x == 0)
                {
                    if (vertexs[i].x < point.x)
                    {
                        Left++;
                    }
                    else if (vertexs[i].x == point.x)
                    {
                        // A point exactly on a vertical edge counts on neither side.
                        continue;
                    }
                    else
                    {
                        Right++;
                    }
                }
                else
                {
                    t = t.normalized;
                    float k1 = t.z / t.x;
                    float b1 = vertexs[i].z - k1 * vertexs[i].x;
                    // (point.z - b1) / k1 is the x where the edge reaches point.z. Example: the
                    // edge (0,0,0) to (2,0,2) gives k1 = 1 and b1 = 0. For the point (3,0,1) the
                    // crossing is at x = 1, left of the point, so Left grows.
                    if ((point.z - b1) / k1 < point.x)
                    {
                        Left++;
                    }
                    else if ((point.z - b1) / k1 == point.x)
                    {
                        continue;
                    }
                    else
                    {
                        Right++;
                    }
                }
            }
            // An odd count on either side means inside. Example: a square with corners at x and z
            // 0 and 2 and the point (1,0,1) gives Left 1 and Right 1, so the result is true.
            if ((Left % 2 != 0 || Right % 2 != 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
