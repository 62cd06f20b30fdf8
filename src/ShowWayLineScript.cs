/*
 * Draws a route by moving the Line child, which carries a TrailRenderer, through a list of local
 * points. ParseJson fills the points and starts drawing, Update then advances one segment at a
 * time, and CloseWayLine or reaching the last point stops it.
 */
using LitJson;
using UnityEngine;
using System.Globalization;

public class ShowWayLineScript : MonoBehaviour {
    public Transform line;     //画线物体
    public FloorPanelWayScript floorPanelWay; //路线面板
    public int n = 0;
    public Vector3[] points = new Vector3[0];
    private TrailRenderer trail;
    public bool isDraw = false;

    private void Awake() {
        line = transform.Find("Line");
        trail = line.GetComponent<TrailRenderer>();
    }

    /// <summary>
    /// 缓存坐标
    /// </summary>
    public void ParseJson(string jsonStr) {
        trail.Clear();
        n = 0;
        JsonData data = JsonMapper.ToObject(jsonStr);

        // route.num sets the point count, and each Position entry is an "x,y,z" string, so
        // "1.5,0,-2" gives (1.5, 0, -2). num must be at least 1 or points[0] below throws.
        points = new Vector3[int.Parse(data["route"]["num"].ToString())];
        for (int i = 0; i < points.Length; i++) {
            string pos = data["route"]["Position"][i].ToString();
            string[] posArr = pos.Split(',');
            points[i] = new Vector3(float.Parse(posArr[0], CultureInfo.InvariantCulture), float.Parse(posArr[1], CultureInfo.InvariantCulture), float.Parse(posArr[2], CultureInfo.InvariantCulture));
        }
        floorPanelWay.LineButtonClick();
        line.localPosition = points[0];
        isDraw = true;
    }

    /// <summary>
    /// 关闭路径功能
    /// </summary>
    public void CloseWayLine() {
        trail.Clear();
        n = 0;
        isDraw = false;
        floorPanelWay.CloseLine();
    }

    void Update() {
        if (n < points.Length - 1 && isDraw) {
            // Each frame moves by the whole segment vector times deltaTime, so each segment takes
            // about one second whatever its length.
            line.localPosition += (points[n + 1] - points[n]) * Time.deltaTime;
            // The line snaps onto the point within 0.1 of it, or once it has gone the segment's
            // length, so a long step cannot jump past the point.
            if (Vector3.Distance(line.localPosition, points[n + 1]) < 0.1f || Vector3.Distance(line.localPosition, points[n]) >= Vector3.Distance(points[n], points[n + 1])) {
                line.localPosition = points[n + 1];
                n++;
            }
        } else {
            isDraw = false;
        }
    }
}
