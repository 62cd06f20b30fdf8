/*
 * Shows indoor routes from JSON requests. NewNav clears earlier markers, moves the camera to the
 * requested floor and passes the parsed data to Draw. Draw places the route's start point, gives
 * the chosen AutoNav component its end point, and spawns start and end marker canvases with
 * availability text. Draw then starts ChangeNavActive, which activates the route object a second
 * later. The "floor" and "type" values from NewNav are kept in fields so Draw and the coroutine
 * pick the same one of six route objects. Update and TestNav feed fixed sample requests into
 * NewNav.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using System.Globalization;

/// <summary>
/// Needs mc to hold the BulidModel hierarchy and a ShowExhibitsPointScript, a scene object named
/// TargetParent, and camTargets ordered by floor.
/// </summary>
public class NewFunction : MonoBehaviour
{
    /// <summary>
    /// Route roots are looked up again by NewNav on every call. F1 and F5 serve floor 1, F2 and F6
    /// floor 2, F3 and F4 floor 3; the first of each pair takes type 1 and the second takes type 2.
    /// </summary>
    private Transform navObject_F1;
    private Transform navObject_F2;
    private Transform navObject_F3;
    private Transform navObject_F4;
    private Transform navObject_F5;
    private Transform navObject_F6;
    private Transform floorModel_0;
    private Transform floorModel_1;
    private Transform floorModel_2;
    /// <summary>
    /// Prefab cloned twice per Draw, once for the start marker and once for the end marker. It must
    /// carry a WayCanvasScript whose kuang child has at least three Text children, which are read
    /// by index.
    /// </summary>
    public Transform wayCanvas;
    /// <summary>
    /// Indexed by floor minus one, so element 0 is the camera spot for floor 1.
    /// </summary>
    public Transform[] camTargets;
    /// <summary>
    /// Destroyed at the start of every NewNav call.
    /// </summary>
    public GameObject[] others;
    /// <summary>
    /// Set active on every NewNav call.
    /// </summary>
    public GameObject go;

    /// <summary>
    /// Moved by a half-second DOTween tween to the requested floor's camTargets entry.
    /// </summary>
    public Transform cam;
    public Transform mc;
    
    void Start()
    {
    }

    /// <summary>
    /// Reloads the scene at build index 0, which drops all navigation state held by this component.
    /// </summary>
    public void BackToStart()
    {
        SceneManager.LoadScene(0);
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Start coordinates from the last Draw. ChangeNavActive writes them to DrawPoint again after
    /// its wait, so the route begins there.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Holds the "type" and "floor" values of the last request. Draw and ChangeNavActive both
    /// branch on these fields instead of taking parameters, so they must stay unchanged between
    /// NewNav and those calls.
    /// </summary>
    private int jsonType;
    private int floor;

    /// <summary>
    /// Debug hotkeys, each sending a fixed request to NewNav. Together they cover type 1 and type 2
    /// routes on floors 1 to 3. The requests for keys 7 and 8 share a start and differ only in
    /// their end point.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            NewNav("{\"end\":\"-9140,-3735,0\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":1,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-12825,2927,0\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }
        
        if (Input.GetKeyDown(KeyCode.O))
        {
            NewNav("{\"end\":\"-13087,2893,500\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":3,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-13840,5336,500\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":2,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }


        if (Input.GetKeyDown(KeyCode.Z))
        {
            NewNav("{\"end\":\"-3612,-6865,-240\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":2,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"2633,-4867,-240\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            NewNav("{\"end\":\"10257,-2601,-240\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":2,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-14386,6039,-240\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":2,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }


        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            NewNav("{\"end\":\"2202,705,0\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":1,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-5353,3599,0\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            NewNav("{\"end\":\"2102,605,0\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":1,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-5353,3599,0\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":1,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            NewNav("{\"end\":\"-9848,5413,500\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312115850.png\",\"floor\":3,\"man_use\":3,\"my\":\"我的位置\",\"start\":\"-9600,-7242,500\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到扶梯下楼\",\"type\":2,\"woman_use\":9,\"woman_all\":19,\"man_all\":19,\"man_all_bc\":19,\"man_use_bc\":19}");
        }
    }

    /// <summary>
    /// This request has man_use -1, so Draw hides the end marker's panel. The request lacks
    /// woman_use and the _bc keys, and it works only because that hidden-panel branch never reads
    /// them.
    /// </summary>
    public void TestNav()
    {
        NewNav(
            "{\"end\":\"-5581,-6761,-240\",\"end_icon\":\"https://www.venue.example/uploadfiles/common/20190722/201907221312272789.png\",\"floor\":2,\"man_use\":-1,\"my\":\"我的位置\",\"start\":\"2633,-4867,-240\",\"start_icon\":\"https://www.venue.example/img/service/my.png\",\"tip\":\"从您现在的所在位置步行到\",\"type\":1}");
    }
    
    
    

    /// <summary>
    /// Steps run in a fixed order: old markers are cleared, the route roots are looked up, and then
    /// the JSON is parsed before floor and jsonType are used. A floor outside 1 to 3 still moves
    /// the camera and closes the lines, but it draws nothing. Types 3 and 4, or any other type,
    /// also draw nothing.
    /// </summary>
    public void NewNav(string jsonInfo)
    {
        //销毁之前所有节点
        for (int i = 0; i < GameObject.Find("TargetParent").transform.childCount; i++)
        {
            // Destroy takes effect only at the end of the frame, so childCount stays the same
            // during this loop and every child is reached.
            Destroy(GameObject.Find("TargetParent").transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < others.Length; i++)
        {
            Destroy(others[i]);
        }

        go.SetActive(true);

        // A path that does not exist gives null, and Draw then throws as soon as it uses that
        // root.
        navObject_F1 = mc.Find("BulidModel/1/1/NavObject");
        navObject_F2 = mc.Find("BulidModel/2/2/NavObject");
        navObject_F3 = mc.Find("BulidModel/3/3/NavObject");
        navObject_F4 = mc.Find("BulidModel/3/4/NavObject");
        navObject_F5 = mc.Find("BulidModel/1/5/NavObject");
        navObject_F6 = mc.Find("BulidModel/2/6/NavObject");

        floorModel_0 = mc.Find("BulidModel/1");
        floorModel_1 = mc.Find("BulidModel/2");
        floorModel_2 = mc.Find("BulidModel/3");

        // "floor" must lie between 1 and camTargets.Length, because camTargets[floor - 1] is
        // read next. Floor 0 or a missing key throws before anything is drawn.
        JsonData data = JsonMapper.ToObject(jsonInfo);
        //楼层
        floor = int.Parse(data["floor"].ToString());
        //楼上楼下

        jsonType = int.Parse(data["type"].ToString());

        //镜头转移到对应楼层
        cam.DOMove(camTargets[floor - 1].position, 0.5f);


        // Lines "1" to "3" are closed before any new route is drawn, so earlier lines do not stay
        // visible.
        mc.GetComponent<ShowExhibitsPointScript>().CloseLine("1");
        mc.GetComponent<ShowExhibitsPointScript>().CloseLine("2");
        mc.GetComponent<ShowExhibitsPointScript>().CloseLine("3");

        // Picks the route root for the floor and type. For example, floor 2 with type 2 draws on
        // navObject_F6.
        switch (floor)
        {
            case 1:
                switch (jsonType)
                {
                    case 1:
                        Draw(data, navObject_F1);
                        break;
                    case 2:
                        Draw(data, navObject_F5);
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }

                break;
            case 2:
                switch (jsonType)
                {
                    case 1:

                        Draw(data, navObject_F2);

                        break;
                    case 2:
                        Draw(data, navObject_F6);
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }


                break;
            case 3:
                switch (jsonType)
                {
                    case 1:

                        Draw(data, navObject_F3);

                        break;
                    case 2:
                        Draw(data, navObject_F4);
                        break;

                    case 3:
                        break;
                    case 4:
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Expects "start" and "end" to be three comma-separated numbers, parsed with the invariant
    /// culture. For example, "-9140,-3735,0" becomes (-9140, -3735, 0), and fewer than three parts
    /// throws IndexOutOfRangeException. The method repeats NewNav's floor and type switch to choose
    /// which AutoNav component on DrawPoint receives the end point. navObject must therefore be the
    /// root that NewNav picked for the same pair, or GetComponent finds nothing.
    /// </summary>
    void Draw(JsonData data, Transform navObject)
    {
        // Exhibit points are closed before the route markers are placed.
        mc.GetComponent<ShowExhibitsPointScript>().CloseExhibits();

        string[] startNode = data["start"].ToString().Split(',');
        navObject.Find("DrawPoint").localPosition = new Vector3(float.Parse(startNode[0], CultureInfo.InvariantCulture), float.Parse(startNode[1], CultureInfo.InvariantCulture),
            float.Parse(startNode[2], CultureInfo.InvariantCulture));

        // Stored for ChangeNavActive, which puts DrawPoint back here once the wait is over.
        startPos = new Vector3(float.Parse(startNode[0], CultureInfo.InvariantCulture), float.Parse(startNode[1], CultureInfo.InvariantCulture),
            float.Parse(startNode[2], CultureInfo.InvariantCulture));
          
        string[] targetPos = data["end"].ToString().Split(',');

        switch (floor)
        {
            case 1:
                switch (jsonType)
                {
                    case 1:
                        navObject.Find("DrawPoint").GetComponent<AutoNav_F5>().targetPos = new Vector3(
                            float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        break;
                    case 2:
                        navObject.Find("DrawPoint").GetComponent<AutoNav_F10>().targetPos = new Vector3(
                            float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        break;
                }

                break;
            case 2:
                switch (jsonType)
                {
                    case 1:
                        navObject.Find("DrawPoint").GetComponent<AutoNav_F7>().targetPos = new Vector3(
                            float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        break;
                    case 2:
                        // If DrawPoint has no AutoNav_F12, GetComponent returns null and setting
                        // targetPos throws. The catch then hands the end point to AutoNav_F11
                        // instead.
                        try
                        {
                            navObject.Find("DrawPoint").GetComponent<AutoNav_F12>().targetPos = new Vector3(
                                float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        }
                        catch (System.Exception)
                        {
                            navObject.Find("DrawPoint").GetComponent<AutoNav_F11>().targetPos = new Vector3(
                                float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        }


                        break;
                }

                break;
            case 3:
                switch (jsonType)
                {
                    case 1:
                        navObject.Find("DrawPoint").GetComponent<AutoNav_F6>().targetPos = new Vector3(
                            float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        break;
                    case 2:
                        navObject.Find("DrawPoint").GetComponent<AutoNav_F8>().targetPos = new Vector3(
                            float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));
                        break;
                }

                break;
        }


        // Markers left by an earlier Draw on this root are removed by their clone names, and both
        // prefab names are checked. Destroy is deferred here as well, so the index loop still
        // visits every child.
        if (navObject.Find("WayCanvas(Clone)") != null)
        {
            for (int i = 0; i < navObject.childCount; i++)
            {
                if (navObject.GetChild(i).name == "WayCanvas(Clone)")
                {
                    Destroy(navObject.GetChild(i).gameObject);
                }
            }
        }

        if (navObject.Find("WayCanvas_1(Clone)") != null)
        {
            for (int i = 0; i < navObject.childCount; i++)
            {
                if (navObject.GetChild(i).name == "WayCanvas_1(Clone)")
                {
                    Destroy(navObject.GetChild(i).gameObject);
                }
            }
        }


        // The start marker is placed at the start coordinates in navObject's local space and shows
        // start_icon. Its kuang panel is hidden.
        Transform origin = Instantiate(wayCanvas, navObject);
        origin.localPosition = new Vector3(float.Parse(startNode[0], CultureInfo.InvariantCulture), float.Parse(startNode[1], CultureInfo.InvariantCulture),
            float.Parse(startNode[2], CultureInfo.InvariantCulture));

        origin.GetComponent<WayCanvasScript>().url = data["start_icon"].ToString();

        origin.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(false);

        // The end marker sits at the end coordinates and shows end_icon. Its panel depends on
        // man_use.
        Transform end = Instantiate(wayCanvas, navObject);
        end.localPosition = new Vector3(float.Parse(targetPos[0], CultureInfo.InvariantCulture), float.Parse(targetPos[1], CultureInfo.InvariantCulture), float.Parse(targetPos[2], CultureInfo.InvariantCulture));

        end.GetComponent<WayCanvasScript>().url = data["end_icon"].ToString();

        print(data["man_use"].ToString());


        // man_use decides the panel: "-1" hides it, and any other value fills all three texts. The
        // check compares strings, so a JSON number -1 and the string "-1" both match.
        if (data["man_use"].ToString() == "-1")
        {
            end.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(false);
        }
        else
        {
            
            // Each text shows a fixed message when its count is "0", and otherwise shows the count
            // in colour followed by its total. For example, man_use 3 with man_all 19 gives 3 /
            // 19. Children 0, 1 and 2 show the man, woman and _bc pairs.
            if (data["man_use"].ToString() == "0")
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>()
                    .text = "坑位已满";
            }
            else
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>()
                    .text = "坑位空余：<color=#4a90e2>" +
                            data["man_use"].ToString() + "</color> / " +
                            data["man_all"].ToString();
            }


            if (data["woman_use"].ToString() == "0")
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>()
                    .text = "已满";
            }
            else
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>()
                    .text = "空余：<color=#4a90e2>" + data["woman_use"].ToString() + "</color> / " +
                            data["woman_all"].ToString();
            }


            if (data["man_use_bc"].ToString() == "0")
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>()
                    .text = "便池已满";
            }
            else
            {
                end.GetComponent<WayCanvasScript>().kuang.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>()
                    .text = "便池空余：<color=#4a90e2>" +
                            data["man_use_bc"].ToString() + "</color> / " +
                            data["man_all_bc"].ToString();
            }


            // Shown only after all three texts are set.
            end.GetComponent<WayCanvasScript>().kuang.gameObject.SetActive(true);
        }


        // Route activation is left to ChangeNavActive, so it runs a second after the markers are
        // placed.
        StartCoroutine(ChangeNavActive());
    }


    /// <summary>
    /// floor and jsonType are read from fields after the wait. If another NewNav call arrives
    /// within that second, this run activates the later request's objects.
    /// </summary>
    IEnumerator ChangeNavActive()
    {
        // After the wait, DrawPoint is put back at startPos, then the root is activated. Start_ on
        // the floor and type's AutoNav component then begins the route.
        yield return new WaitForSeconds(1);
        switch (floor)
        {
            case 1:
                switch (jsonType)
                {
                    case 1:
                        navObject_F1.Find("DrawPoint").localPosition = startPos;
                        navObject_F1.gameObject.SetActive(true);

                        navObject_F1.Find("DrawPoint").GetComponent<AutoNav_F5>().Start_();
                        break;
                    case 2:
                        navObject_F5.Find("DrawPoint").localPosition = startPos;
                        navObject_F5.gameObject.SetActive(true);
                        navObject_F5.Find("DrawPoint").GetComponent<AutoNav_F10>().Start_();
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }

                break;
            case 2:
                switch (jsonType)
                {
                    case 1:
                        navObject_F2.Find("DrawPoint").localPosition = startPos;
                        navObject_F2.gameObject.SetActive(true);

                        navObject_F2.Find("DrawPoint").GetComponent<AutoNav_F7>().Start_();

                        break;
                    case 2:
                        navObject_F6.Find("DrawPoint").localPosition = startPos;
                        navObject_F6.gameObject.SetActive(true);

                        navObject_F6.Find("DrawPoint").GetComponent<AutoNav_F12>().Start_();
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }


                break;
            case 3:
                switch (jsonType)
                {
                    case 1:
                        navObject_F3.Find("DrawPoint").localPosition = startPos;
                        navObject_F3.gameObject.SetActive(true);
                        navObject_F3.Find("DrawPoint").GetComponent<AutoNav_F6>().Start_();

                        break;
                    case 2:
                        navObject_F4.Find("DrawPoint").localPosition = startPos;
                        navObject_F4.gameObject.SetActive(true);
                        navObject_F4.Find("DrawPoint").GetComponent<AutoNav_F8>().Start_();

                        break;

                    case 3:
                        break;
                    case 4:
                        break;
                }

                break;
        }
    }
}
