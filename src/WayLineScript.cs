/*
 * Turns a route JSON payload into an on-map guide: DrawLine switches the building model to the
 * payload's floor, then Draw places a start point, a target and two marker canvases on one of six
 * NavObject holders picked by floor and type. One second later ChangeNavActive shows that holder
 * and starts its AutoNav component. startPos and jsonType are kept in fields so that the delayed
 * call and CloseLineReturePoint act on the same holder. GameController.instance.floorNum is read
 * and written as the zero-based current floor.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.UI;
using System.Globalization;
//这是用于画线的功能脚本
public class WayLineScript : MonoBehaviour
{
    /// <summary>
    /// Six NavObject holders: F1–F3 serve type 1 on floors 1–3, while F5, F6 and F4 serve type 2 on
    /// floors 1, 2 and 3 respectively.
    /// </summary>
    private Transform navObject_F1;
    private Transform navObject_F2;
    private Transform navObject_F3;
    private Transform navObject_F4;
    private Transform navObject_F5;
    private Transform navObject_F6;
    private ModelManager modelManager;
    /// <summary>
    /// Indexed by zero-based floor (floorNum), so payload floor 2 uses element 1.
    /// </summary>
    public ModelController[] modelController;

    private FPanelButtonScript fPanelScript;

    /// <summary>
    /// Marker prefab; Draw clones it twice per route and later finds old clones by the names
    /// WayCanvas(Clone) or WayCanvas_1(Clone), so the prefab needs one of those base names for
    /// cleanup to work.
    /// </summary>
    public Transform wayCanvas;
    /// <summary>
    /// Route start from the last Draw, reapplied to the draw point by ChangeNavActive and
    /// CloseLineReturePoint.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Route type from the last payload (1 or 2), used with floorNum to pick the holder and its
    /// AutoNav component.
    /// </summary>
    private int jsonType;

    public Text text;
    void Awake()
    {
        // Paths are relative to this object; a missing child leaves the field null and the first
        // later use of that holder throws.
        navObject_F1 = transform.Find("BulidModel/1/1/NavObject");
        navObject_F2 = transform.Find("BulidModel/2/2/NavObject");
        navObject_F3 = transform.Find("BulidModel/3/3/NavObject");
        navObject_F4 = transform.Find("BulidModel/3/4/NavObject");
        navObject_F5 = transform.Find("BulidModel/1/5/NavObject");
        navObject_F6 = transform.Find("BulidModel/2/6/NavObject");
        modelManager = GetComponentInParent<ModelManager>();
    
        // Needs an active object named Canvas with a child FPanel carrying FPanelButtonScript.
        fPanelScript = GameObject.Find("Canvas").transform.Find("FPanel").GetComponent<FPanelButtonScript>();
    }

    //画线
    public void DrawLine(string jsonInfo)
    {
        // Clears earlier targets; Destroy takes effect at the end of the frame, so childCount and
        // child indexes stay fixed during the loop and every child is removed. TargetParent must
        // exist and be active for GameObject.Find.
        for (int i = 0; i < GameObject.Find("TargetParent").transform.childCount; i++)
        {
            Destroy(GameObject.Find("TargetParent").transform.GetChild(i).gameObject);
        }
        text.text = "open";
        JsonData data = JsonMapper.ToObject(jsonInfo);
        // Floor is one-based; floorNum becomes floor - 1 and indexes modelController, so a floor
        // below 1 or past the array length throws. Values are read through ToString, so JSON
        // numbers and numeric strings both parse.
        int floor = int.Parse(data["floor"].ToString());
        // Kept in a field because the delayed ChangeNavActive and CloseLineReturePoint need it
        // after this call returns.
        jsonType = int.Parse(data["type"].ToString());
     
        //切换楼层
        //关闭旧新楼层的原模型,切换到新楼层模型
        modelManager.FloorChangeRotate(GameController.instance.floorNum);
        // Here floorNum still names the floor being left, so its controller is disabled and its
        // model reset to scale 0.0007 before the index changes.
        modelController[GameController.instance.floorNum].enabled = false;
        modelController[GameController.instance.floorNum].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);
        // Example: floor 3 gives floorNum 2, which MoveCamera and the next two lines then use to
        // reset the floor being entered.
        GameController.instance.floorNum = floor - 1;
        fPanelScript.MoveCamera();

        modelController[GameController.instance.floorNum].enabled = false;
        modelController[GameController.instance.floorNum].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);
        // A floor and type pair outside 1–3 and 1–2 still switches floors above but reaches no
        // Draw below.
        GetComponent<ShowExhibitsPointScript>().CloseLine("1");
        GetComponent<ShowExhibitsPointScript>().CloseLine("2");
        GetComponent<ShowExhibitsPointScript>().CloseLine("3");
        //绘制线（第一个参数代表测试数据，第二个参数参数传入对应楼层参数）
        if (floor == 1 && jsonType==1)
            Draw(data,navObject_F1);
        else if (floor == 1 && jsonType == 2)
            Draw(data, navObject_F5);
        else if (floor == 2 && jsonType == 1)
            Draw(data, navObject_F2);
        else if (floor == 2 && jsonType == 2)
            Draw(data, navObject_F6);
        else if (floor == 3 && jsonType == 1)
            Draw(data, navObject_F3);
        else if (floor == 3 && jsonType == 2)
            Draw(data, navObject_F4);
    }

    /// <summary>
    /// 画线方法
    /// </summary>
    /// <param name="data">json数据</param>
    /// <param name="navObject">需要划线的楼层画布</param>
    void Draw(JsonData data,Transform navObject)
    {
        //关闭展品显示面板
        GetComponent<ShowExhibitsPointScript>().CloseExhibits();
        //设置起点
        string[] startPoss = data["start"].ToString().Split(',');
        // "start" is "x,y,z" parsed with the invariant culture so "." is the decimal mark on any
        // device locale; e.g. "2633,-4867,-240" gives (2633, -4867, -240). Fewer than three parts
        // throws.
        navObject.Find("DrawPoint").localPosition = new Vector3(float.Parse(startPoss[0], CultureInfo.InvariantCulture), float.Parse(startPoss[1], CultureInfo.InvariantCulture), float.Parse(startPoss[2], CultureInfo.InvariantCulture));
        // Stored so later calls can restore the draw point to this position.
        startPos= new Vector3(float.Parse(startPoss[0], CultureInfo.InvariantCulture), float.Parse(startPoss[1], CultureInfo.InvariantCulture), float.Parse(startPoss[2], CultureInfo.InvariantCulture));
        //设置终点
        string[] endPoss= data["end"].ToString().Split(',');
        // Branches on floorNum, already set by DrawLine, to reach the AutoNav type on this holder;
        // each pair mirrors the holder DrawLine chose, e.g. floorNum 1 with type 2 is navObject_F6
        // with AutoNav_F11.
        if(GameController.instance.floorNum==0 && jsonType == 1)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F1>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        else if (GameController.instance.floorNum == 0 && jsonType == 2)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F9>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        else if (GameController.instance.floorNum == 1 && jsonType == 1)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F2>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        else if (GameController.instance.floorNum == 1 && jsonType == 2)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F11>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        else if (GameController.instance.floorNum == 2 && jsonType == 1)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F3>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        else if (GameController.instance.floorNum == 2 && jsonType == 2)
            navObject.Find("DrawPoint").GetComponent<AutoNav_F4>().targetPos = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));

        //激活绘制线路
        Invoke("ChangeNavActive", 1f);
        
        //生成坑位说明牌
        //先判断是否生成有，如果有就销毁
        if (navObject.Find("WayCanvas(Clone)")!=null)
        {
            // Removes earlier markers named WayCanvas(Clone) from this holder; the Find check
            // skips the scan when none exist, and deferred Destroy keeps indexes stable while
            // looping.
            for(int i=0;i< navObject.childCount;i++)
            {
                if (navObject.GetChild(i).name == "WayCanvas(Clone)")
                    Destroy(navObject.GetChild(i).gameObject);
            }
        }
        // Same cleanup for clones of a prefab named WayCanvas_1.
        if (navObject.Find("WayCanvas_1(Clone)") != null)
        {
            for (int i = 0; i < navObject.childCount; i++)
            {
                if (navObject.GetChild(i).name == "WayCanvas_1(Clone)")
                    Destroy(navObject.GetChild(i).gameObject);
            }
        }
        // Start marker: placed at the start point with the start_icon URL, with its occupancy box
        // hidden.
        Transform origin = Instantiate(wayCanvas, navObject);
        origin.transform.localPosition = new Vector3(float.Parse(startPoss[0], CultureInfo.InvariantCulture), float.Parse(startPoss[1], CultureInfo.InvariantCulture), float.Parse(startPoss[2], CultureInfo.InvariantCulture));
        origin.GetComponent<WayCanvasScript>().url = data["start_icon"].ToString();
        origin.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(false);

        // End marker at the parsed end point with the end_icon URL.
        Transform end = Instantiate(wayCanvas, navObject);
        end.transform.localPosition = new Vector3(float.Parse(endPoss[0], CultureInfo.InvariantCulture), float.Parse(endPoss[1], CultureInfo.InvariantCulture), float.Parse(endPoss[2], CultureInfo.InvariantCulture));
        end.GetComponent<WayCanvasScript>().url = data["end_icon"].ToString();
        // A man_use of -1 hides the occupancy box and skips every other count; otherwise woman_use
        // and man_use_bc are read too, and each *_all value only when its matching use value is
        // not 0.
        if (data["man_use"].ToString()=="-1")
            end.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(false);
        else
        {
            // A use count of 0 shows a full notice; otherwise rich text colours the count, e.g.
            // man_use 3 and man_all 19 give "坑位空余：<color=#4a90e2>3</color> / 19".
            if (data["man_use"].ToString() == "0")
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(0).GetComponent<Text>().text = "坑位已满";
            else
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(0).GetComponent<Text>().text = "坑位空余：<color=#4a90e2>" + data["man_use"].ToString() + "</color> / " + data["man_all"].ToString();
            // Child 1 of the box holds the second count line and child 2 the third, so the box
            // needs at least three children with a Text.
            if (data["woman_use"].ToString() == "0")
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(1).GetComponent<Text>().text = "已满";
            else
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(1).GetComponent<Text>().text = "空余：<color=#4a90e2>" + data["woman_use"].ToString() + "</color> / " + data["woman_all"].ToString();

            if (data["man_use_bc"].ToString() == "0")
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(2).GetComponent<Text>().text = "便池已满";
            else
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(2).GetComponent<Text>().text = "便池空余：<color=#4a90e2>" + data["man_use_bc"].ToString() + "</color> / " + data["man_all_bc"].ToString();
            // The box is shown only after all three texts are filled.
            end.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 激活绘制线路
    /// </summary>
    void ChangeNavActive()
    {
       
        // Run by Invoke one second after Draw. Puts the draw point back at startPos, activates the
        // holder and calls Start_ on its AutoNav component; the branches pair floorNum and
        // jsonType as Draw does, and if none match nothing starts. Since it reads the fields when
        // it runs, a DrawLine during the wait changes which holder it starts.
        if (GameController.instance.floorNum == 0 && jsonType == 1)
        {
            // Set before SetActive and Start_ so the holder starts from the stored start point.
            navObject_F1.Find("DrawPoint").localPosition = startPos;
            navObject_F1.gameObject.SetActive(true);
            navObject_F1.Find("DrawPoint").GetComponent<AutoNav_F1>().Start_();
        }
        else if (GameController.instance.floorNum == 1 && jsonType == 1)
        {
            navObject_F2.Find("DrawPoint").localPosition = startPos;
            navObject_F2.gameObject.SetActive(true);
            navObject_F2.Find("DrawPoint").GetComponent<AutoNav_F2>().Start_();
        }
        else if (GameController.instance.floorNum == 1 && jsonType == 2)
        {
            navObject_F6.Find("DrawPoint").localPosition = startPos;
            navObject_F6.gameObject.SetActive(true);
            navObject_F6.Find("DrawPoint").GetComponent<AutoNav_F11>().Start_();
        }
        else if (GameController.instance.floorNum == 2 && jsonType == 1)
        {
            navObject_F3.Find("DrawPoint").localPosition = startPos;
            navObject_F3.gameObject.SetActive(true);
            navObject_F3.Find("DrawPoint").GetComponent<AutoNav_F3>().Start_();
        }
        else if (GameController.instance.floorNum == 2 && jsonType == 2)
        {
            navObject_F4.Find("DrawPoint").localPosition = startPos;
            navObject_F4.gameObject.SetActive(true);
            navObject_F4.Find("DrawPoint").GetComponent<AutoNav_F4>().Start_();
        }
        else if (GameController.instance.floorNum == 0 && jsonType == 2)
        {
            navObject_F5.Find("DrawPoint").localPosition = startPos;
            navObject_F5.gameObject.SetActive(true);
            navObject_F5.Find("DrawPoint").GetComponent<AutoNav_F9>().Start_();
        }

    }
    /// <summary>
    /// Only moves the draw point of the holder picked by the current floorNum and last jsonType
    /// back to startPos; it neither hides the holder nor touches the markers.
    /// </summary>
    public void CloseLineReturePoint()
    {
        if (GameController.instance.floorNum == 0 && jsonType == 1)
        {
            navObject_F1.Find("DrawPoint").localPosition = startPos;
        }
        else if (GameController.instance.floorNum == 1 && jsonType == 1)
        {
            navObject_F2.Find("DrawPoint").localPosition = startPos;
        }
        else if (GameController.instance.floorNum == 1 && jsonType == 2)
        {
            navObject_F6.Find("DrawPoint").localPosition = startPos;
        }
        else if (GameController.instance.floorNum == 2 && jsonType == 1)
        {
            navObject_F3.Find("DrawPoint").localPosition = startPos;
        }
        else if (GameController.instance.floorNum == 2 && jsonType == 2)
        {
            navObject_F4.Find("DrawPoint").localPosition = startPos;
        }
        else if (GameController.instance.floorNum == 0 && jsonType == 2)
        {
            navObject_F5.Find("DrawPoint").localPosition = startPos;
        }
    }
    /// <summary>
    /// Keys Q, G, H, M and N send fixed test payloads through DrawLine. For H: floor 1, type 1
    /// gives floorNum 0, holder navObject_F1 and AutoNav_F1, start (-5353, 3599, 0), and man_use 3
    /// shows the box with 3 / 19.
    /// </summary>
    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Q))
        {
            //电梯到男厕（不分隔）
            DrawLine("{\"end\":\"-4772,479,-240\",\"end_icon\":\"https://www.venue-guide.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":2,\"man_use\":-1,\"my\":\"我的位置\",\"start\":\"2633,-4867,-240\",\"start_icon\":\"https://www.venue-guide.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");

        }
        // As with Q, man_use is -1, so the end marker shows no occupancy box.
        if (Input.GetKeyDown(KeyCode.G))
        {
            //电梯到男厕（分隔）
            DrawLine("{\"end\":\"-5112,520,-240\",\"end_icon\":\"https://www.venue-guide.example/uploadfiles/exhibt/20210809/202108091449139182.png\",\"floor\":2,\"man_all\":0,\"man_all_bc\":0,\"man_use\":-1,\"man_use_bc\":0,\"my\":\"点击切换到二楼\",\"start\":\"1172,-6825,-240\",\"start_icon\":\"https://www.venue-guide.example/uploadfiles/common/20190722/201907221312115850.png\",\"tip\":\"从扶梯处步行至终点\",\"type\":1,\"woman_all\":0,\"woman_use\":-1}");

        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            //一楼到电梯
            DrawLine("{\"end\":\"2202,805,0\",\"end_icon\":\"https://www.venue-guide.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":1,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-5353,3599,0\",\"start_icon\":\"https://www.venue-guide.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");

        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            //电梯到二楼电梯
            DrawLine("{\"end\":\"-5581,-6761,-240\",\"end_icon\":\"https://www.venue-guide.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":2,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"2633,-4867,-240\",\"start_icon\":\"https://www.venue-guide.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");

        }
        // The only type 2 sample: floor 2 routes to navObject_F6 and AutoNav_F11.
        if (Input.GetKeyDown(KeyCode.N))
        {
            //自动扶梯
            DrawLine("{\"end\":\"-14052,6790,-240\",\"end_icon\":\"https://www.venue-guide.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":2,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-14386,6039,-240\",\"start_icon\":\"https://www.venue-guide.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":2,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");

        }
    }
}
