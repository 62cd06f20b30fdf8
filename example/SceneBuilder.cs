/*
 * Builds each scene's object tree in code and registers two builders with Player under scene
 * indices 0 and 1; they differ only in whether a Tiaozhuan object is added. Build creates the
 * camera, controller, canvas panels and model hierarchy through the Add, UI and Point helpers,
 * then links the components by assigning their public fields directly. Route adds each route's
 * components by looking up types named kind + "_F" + family through reflection, links them with
 * reflected field writes, and lays out PointsNav and PointsWall children from the Outline tables.
 * The three prefab methods build template objects and pass them to Player.MakePrefab before Build
 * stores references to them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds the museum in code with the objects the scripts find by
/// name or path, their components and the references the inspector would hold. Scene 0 is the
/// museum plus Tiaozhuan, scene 1 the museum.
/// </summary>
public static class SceneBuilder
{
    /// <summary>The floors' pose (ModelController's), which keeps the walls off the world axes.</summary>
    static readonly Vector3 FloorPose = new Vector3(-33.312f, -177.495f, 40.169f);

    /// <summary>
    /// Each scene's builder is a lambda, so every load of that index runs Build again and makes a
    /// fresh tree; Session's constructor calls this before Player.LoadScene(0).
    /// </summary>
    public static void Register()
    {
        Player.AddScene(0, () => Build(true));
        Player.AddScene(1, () => Build(false));
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local position, rotation and scale as set,
    /// not the world ones; a null parent leaves the object at the scene root, which is how Build
    /// makes its root objects.
    /// </summary>
    static GameObject Add(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform is put first in the type list so UI objects get one at creation; for example
    /// UI(p, "X", typeof(Button)) creates the object with {RectTransform, Button}.
    /// </summary>
    static GameObject UI(Transform parent, string name, params Type[] components)
    {
        var types = new Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        return Add(parent, name, types);
    }

    /// <summary>
    /// An empty child used as an anchor, a camera target, a waypoint or a wall corner; only its
    /// local position matters here.
    /// </summary>
    static Transform Point(Transform parent, string name, float x, float y, float z)
    {
        var t = Add(parent, name).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    /// <summary>
    /// A 1x1 texture with a rect covering it and the pivot at the bottom-left; the name is set so
    /// Dump shows which sprite an Image holds, for example "onClick 1x1".
    /// </summary>
    static Sprite BlankSprite(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Objects are created before any field that points at them is assigned. debugText, floors,
    /// navObjects, floorButtons and wayCanvas each go to several components, so they must exist
    /// before the wiring section starts.
    /// </summary>
    static void Build(bool withTiaozhuan)
    {
        // The camera sits at (0, 1, -10) with an empty CameraPoint child; NewFunction.cam later
        // gets this transform.
        var camera = Add(null, "Main Camera", typeof(Camera));
        camera.transform.position = new Vector3(0, 1, -10);
        Add(camera.transform, "CameraPoint");
        var gameController = Add(null, "GameController", typeof(GameController)).GetComponent<GameController>();
        Add(null, "TargetParent");

        var canvas = UI(null, "Canvas").transform;
        var startPanel = UI(canvas, "StartPanel", typeof(CanvasGroup), typeof(StartPanelScript)).transform;
        UI(startPanel, "StartButton", typeof(Button));

        var floorPanel = UI(canvas, "FloorPanel", typeof(CanvasGroup), typeof(FloorPanelScript), typeof(FloorPanelWayScript)).transform;
        // FloorPanel starts at alpha 0 with blocksRaycasts off, so Session.Click refuses every
        // button under it until something raises blocksRaycasts again.
        Hide(floorPanel.GetComponent<CanvasGroup>());
        UI(floorPanel, "LinePanel", typeof(CanvasGroup));
        // CheckPanel and BackStaPanelButton start inactive; GameObject.Find in Session.Click does
        // not reach inactive objects, so clicking them fails until they are activated.
        UI(floorPanel, "CheckPanel", typeof(CheckPanelScript)).SetActive(false);
        UI(floorPanel, "BackStaPanelButton", typeof(Button), typeof(BackStartButton)).SetActive(false);
        UI(floorPanel, "F1Button", typeof(Button));
        UI(floorPanel, "F2Button", typeof(Button));
        UI(floorPanel, "F3Button", typeof(Button));
        UI(floorPanel, "SendButton", typeof(Button), typeof(Image));

        var fPanel = UI(canvas, "FPanel", typeof(CanvasGroup), typeof(F1PanelScript), typeof(FPanelButtonScript)).transform;
        Hide(fPanel.GetComponent<CanvasGroup>());
        UI(fPanel, "BackButton", typeof(Button), typeof(Image), typeof(CanvasGroup)).SetActive(false);
        // The loop makes F1ButtonImage to F3ButtonImage, all inactive, with floorButtons[0..2] in
        // floor order; F1PanelScript and ShowExhibitsPointScript both index into this order.
        var floorButtons = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            var image = UI(fPanel, "F" + (i + 1) + "ButtonImage", typeof(Image));
            image.SetActive(false);
            floorButtons[i] = image.GetComponent<Image>();
        }
        UI(canvas, "TestButton", typeof(Button), typeof(Test));
        var debugText = UI(canvas, "DebugText", typeof(Text)).GetComponent<Text>();
        // One Text object serves as the text target of GameController, BulidModelController,
        // SelfPointController, WayLineScript and ShowExhibitsPointScript, so all their output
        // lands in the same place.
        gameController.text = debugText;

        var model = Add(null, "Model", typeof(ModelManager), typeof(WayLineController)).transform;
        var modelController = Add(model, "ModelController", typeof(ShowExhibitsPointScript), typeof(ActivityController),
                                  typeof(SelfPointController), typeof(WayLineScript)).transform;
        var bulidModel = Add(modelController, "BulidModel", typeof(BulidModelController)).transform;
        bulidModel.GetComponent<BulidModelController>().text = debugText;

        // For i = 0 the floor holder and its inner child are both named "1", giving paths such as
        // "1/1/SelfPoint". The second route for that floor goes in a sibling named second[i],
        // which is "5", "6" and "4" for floors 1, 2 and 3.
        var floors = new ModelController[3];
        var navObjects = new GameObject[6];
        string[] second = { "5", "6", "4" };
        for (int i = 0; i < 3; i++)
        {
            string n = (i + 1).ToString();
            var floor = Add(bulidModel, n, typeof(ModelController)).transform;
            floor.localEulerAngles = FloorPose;
            floor.localScale = Vector3.one * 0.0006f;
            floors[i] = floor.GetComponent<ModelController>();
            // The floors' ModelController components start disabled and are kept in floors[0..2]
            // in floor order.
            floors[i].enabled = false;
            var inner = Add(floor, n).transform;
            Add(inner, "Activity");
            Add(inner, "Exhibits");
            if (i == 0)
            {
                var selfPoint = Add(inner, "SelfPoint", typeof(SelfScript));
                selfPoint.transform.localScale = new Vector3(1700f, 2100f, 1f);
                selfPoint.SetActive(false);
            }
            // During the loop the array is filled as [1/1, 2/2, 3/3, 1/5, 2/6, 3/4]: index i is
            // the floor's first route and i + 3 its second.
            navObjects[i] = Route(inner, n);
            navObjects[i + 3] = Route(Add(floor, second[i]).transform, second[i]);
        }
        Add(bulidModel, "New Pf");
        // 1/1 and 1/5 start inactive; the scripts list the routes as 1/1, 2/2, 3/3, 3/4, 1/5, 2/6.
        navObjects[0].SetActive(false);
        // The two routes are deactivated before the reorder, so indices 0 and 3 still mean 1/1 and
        // 1/5 here.
        navObjects[3].SetActive(false);
        // Old index 5 (3/4) moves to 3, and old 3 and 4 shift to 4 and 5, so navObject3 gets floor
        // 3's second route.
        navObjects = new[] { navObjects[0], navObjects[1], navObjects[2], navObjects[5], navObjects[3], navObjects[4] };

        // The WayLine holds a Line child with a TrailRenderer, and its script gets the
        // FloorPanelWayScript of the hidden FloorPanel.
        var wayLine = Add(model, "WayLine", typeof(ShowWayLineScript)).transform;
        Add(wayLine, "Line", typeof(TrailRenderer), typeof(LineScrolX));
        wayLine.GetComponent<ShowWayLineScript>().floorPanelWay = floorPanel.GetComponent<FloorPanelWayScript>();
        // Every model point except BuildModelPoint gets the floors' rotation; FloorPoint also gets
        // a uniform scale of 0.0007 against the floors' 0.0006.
        Point(model, "Model1Point", 0, -4, 0).localEulerAngles = FloorPose;
        Point(model, "Model2Point", 0, 1, 0).localEulerAngles = FloorPose;
        Point(model, "Model3Point", 0, 6, 0).localEulerAngles = FloorPose;
        Point(model, "StartPoint", 0, 0, 0).localEulerAngles = FloorPose;
        var floorPoint = Point(model, "FloorPoint", 0, 2, 0);
        floorPoint.localEulerAngles = FloorPose;
        floorPoint.localScale = Vector3.one * 0.0007f;
        model.GetComponent<ModelManager>().buildModelPoint = Point(model, "BuildModelPoint", 0, 0, 0);

        // A single WayCanvas template goes to both WayLineScript and NewFunction.
        var wayCanvas = WayCanvasPrefab();
        var exhibits = modelController.GetComponent<ShowExhibitsPointScript>();
        exhibits.exhibitsPre = ExhibitPrefab();
        exhibits.navObject0 = navObjects[0];
        exhibits.navObject1 = navObjects[1];
        exhibits.navObject2 = navObjects[2];
        exhibits.navObject3 = navObjects[3];
        exhibits.navObject4 = navObjects[4];
        exhibits.navObject5 = navObjects[5];
        exhibits.f1ButtonImage = floorButtons[0].gameObject;
        exhibits.f2ButtonImage = floorButtons[1].gameObject;
        exhibits.f3ButtonImage = floorButtons[2].gameObject;
        // The chained assignment gives text0, text1 and text the same debugText.
        exhibits.text0 = exhibits.text1 = exhibits.text = debugText;
        modelController.GetComponent<ActivityController>().activityPre = ActivityPrefab();
        modelController.GetComponent<SelfPointController>().text = debugText;
        var wayLineScript = modelController.GetComponent<WayLineScript>();
        wayLineScript.modelController = floors;
        wayLineScript.wayCanvas = wayCanvas;
        wayLineScript.text = debugText;
        // Transform.Find searches relative to BulidModel and also returns inactive children, so it
        // reaches the inactive SelfPoint.
        floorPanel.GetComponent<FloorPanelScript>().selfPoint = bulidModel.Find("1/1/SelfPoint").gameObject;
        // F1PanelScript, FPanelButtonScript and WayLineScript share the same floors array
        // instance, so enabling a floor through one is seen by the others.
        fPanel.GetComponent<F1PanelScript>().modelController = floors;
        fPanel.GetComponent<F1PanelScript>().buttonImage = floorButtons;
        fPanel.GetComponent<FPanelButtonScript>().modelController = floors;

        var newFunction = Add(null, "NewFunction", typeof(NewFunction)).GetComponent<NewFunction>();
        newFunction.cam = camera.transform;
        newFunction.mc = modelController;
        // Three camera targets at local y -1, 1 and 3, all at z -8, under NewFunction, in floor
        // order.
        newFunction.camTargets = new[]
        {
            Point(newFunction.transform, "CamTarget1", 0, -1, -8),
            Point(newFunction.transform, "CamTarget2", 0, 1, -8),
            Point(newFunction.transform, "CamTarget3", 0, 3, -8)
        };
        // The Go child starts inactive, and Other is the only entry in others.
        newFunction.go = Add(newFunction.transform, "Go");
        newFunction.go.SetActive(false);
        newFunction.others = new[] { Add(newFunction.transform, "Other") };
        newFunction.wayCanvas = wayCanvas;

        Add(null, "Images", typeof(LoadImage), typeof(AllImage));
        // The wheel's motionVectorRenderer is its own MeshRenderer, and its acceleration is set to
        // 20.
        var wheel = Add(null, "Wheel", typeof(Rigidbody), typeof(MeshRenderer), typeof(ExampleWheelController));
        wheel.GetComponent<ExampleWheelController>().acceleration = 20f;
        wheel.GetComponent<ExampleWheelController>().motionVectorRenderer = wheel.GetComponent<MeshRenderer>();
        // Only scene 0 gets a Tiaozhuan object; scene 1 is otherwise the same tree.
        if (withTiaozhuan) Add(null, "Tiaozhuan", typeof(Tiaozhuan));
    }

    /// <summary>
    /// Both fields are cleared together: alpha 0 hides the panel, and blocksRaycasts false is what
    /// Session.Click checks on every ancestor to refuse a tap.
    /// </summary>
    static void Hide(CanvasGroup group)
    {
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    /// <summary>
    /// The outlines of the walkable areas (corners in order) and their waypoints, in the local
    /// plane of the JSON's start and end: an L each, with a waypoint inside its inner corner.
    /// </summary>
    static void Outline(string holder, out float z, out float[] wall, out float[] nav)
    {
        // Each case gives six corners as x, y pairs (twelve numbers) and one waypoint pair, all at
        // one height z. Holders "1" and "5" share z 0, "2" and "6" share -240, and "3" and the
        // default share 500, matching the floors Build puts them on. The default case serves "4",
        // the only other name Build passes.
        switch (holder)
        {
            case "1":
                z = 0;
                wall = new float[] { -14000, -4500, 3000, -4500, 3000, 2000, -3000, 2000, -3000, 4500, -14000, 4500 };
                nav = new float[] { -3300, 1700 };
                break;
            case "5":
                z = 0;
                wall = new float[] { -12000, -6000, 9000, -6000, 9000, -1000, -7000, -1000, -7000, 5000, -12000, 5000 };
                nav = new float[] { -7300, -1300 };
                break;
            case "2":
                z = -240;
                wall = new float[] { -7000, -8000, 4000, -8000, 4000, -4000, -3000, -4000, -3000, 1500, -7000, 1500 };
                nav = new float[] { -3300, -4300 };
                break;
            case "6":
                z = -240;
                wall = new float[] { -15500, -4000, 11500, -4000, 11500, -1000, -12000, -1000, -12000, 8000, -15500, 8000 };
                nav = new float[] { -12300, -1300 };
                break;
            case "3":
                z = 500;
                wall = new float[] { -10000, -8000, 8000, -8000, 8000, -3000, -5000, -3000, -5000, 6000, -10000, 6000 };
                nav = new float[] { -5300, -3300 };
                break;
            default:
                z = 500;
                wall = new float[] { -15000, -8500, -8500, -8500, -8500, -6000, -12000, -6000, -12000, 7000, -15000, 7000 };
                nav = new float[] { -12300, -6300 };
                break;
        }
    }

    /// <summary>
    /// NavObject > DrawPoint with its two routes (WayLineScript's and NewFunction's), and the
    /// PointsNav and PointsWall beside it that the routes read.
    /// </summary>
    static GameObject Route(Transform holder, string name)
    {
        // Two family numbers per holder name select the component types; for example "2" gives 2
        // and 7, so the types are AutoNav_F2, NavObject_F2 and so on, then AutoNav_F7 and the
        // rest.
        int[] families = name == "1" ? new[] { 1, 5 } : name == "5" ? new[] { 9, 10 } : name == "2" ? new[] { 2, 7 }
                       : name == "6" ? new[] { 11, 12 } : name == "3" ? new[] { 3, 6 } : new[] { 4, 8 };
        var navObject = Add(holder, "NavObject");
        var drawPoint = Add(navObject.transform, "DrawPoint", typeof(CharacterController), typeof(TrailRenderer));
        // Each family gets its own AutoNav, NavObject, NavPoint and ObstacleWall on the one
        // DrawPoint, and all of them share its CharacterController. PolygonLine is added only for
        // families 5 and 6, which come from holders "1" and "3".
        foreach (int f in families)
        {
            var auto = Need(drawPoint, "AutoNav", f);
            var nav = Need(drawPoint, "NavObject", f);
            if (f == 5 || f == 6) Need(drawPoint, "PolygonLine", f);
            Set(nav, "m_Nav_Point", Need(drawPoint, "NavPoint", f));
            Set(nav, "m_obstacleWall", Need(drawPoint, "ObstacleWall", f));
            Set(auto, "navObject", nav);
            Set(auto, "controller", drawPoint.GetComponent<CharacterController>());
        }
        // PointsNav and PointsWall are siblings of NavObject under the holder. For holder "1",
        // Wall0 lands at local (-14000, -4500, 0) and Nav0 at (-3300, 1700, 0).
        float z;
        float[] wall, nav2;
        Outline(name, out z, out wall, out nav2);
        var pointsNav = Add(holder, "PointsNav").transform;
        // i / 2 is integer division, so pairs starting at 0, 2, 4 are named Nav0, Nav1, Nav2, and
        // walls likewise run Wall0 to Wall5.
        for (int i = 0; i < nav2.Length; i += 2) Point(pointsNav, "Nav" + i / 2, nav2[i], nav2[i + 1], z);
        var pointsWall = Add(holder, "PointsWall").transform;
        for (int i = 0; i < wall.Length; i += 2) Point(pointsWall, "Wall" + i / 2, wall[i], wall[i + 1], z);
        // NavObject is returned so Build can deactivate, reorder and hand it to
        // ShowExhibitsPointScript.
        return navObject;
    }

    /// <summary>
    /// The type is looked up by name, for example "NavPoint_F5", in the assembly that holds
    /// ModelManager. A component already on the object is reused, otherwise one is added, so
    /// calling this twice for the same kind and family does not duplicate it.
    /// </summary>
    static Component Need(GameObject go, string kind, int family)
    {
        Type type = typeof(ModelManager).Assembly.GetType(kind + "_F" + family);
        return go.GetComponent(type) ?? go.AddComponent(type);
    }

    static void Set(Component target, string field, object value)
    {
        // GetField with no binding flags finds only public fields, so each name passed here must
        // be a public field of that component's type.
        target.GetType().GetField(field).SetValue(target, value);
    }

    /// <summary>
    /// The template is ExhibitsPoint with a scaled Button and an Image that holds a Text;
    /// ShowExhibitsPointScript receives it as exhibitsPre.
    /// </summary>
    static GameObject ExhibitPrefab()
    {
        var marker = UI(null, "ExhibitsPoint", typeof(ExhibitsPointButtonScript));
        UI(marker.transform, "Button", typeof(Button), typeof(Image)).transform.localScale = new Vector3(0.007f, 0.01f, 1f);
        var badge = UI(marker.transform, "Image", typeof(Image));
        UI(badge.transform, "Text", typeof(Text));
        Player.MakePrefab(marker);
        return marker;
    }

    static Transform ActivityPrefab()
    {
        // Both sprites are blank 1x1 sprites told apart only by name. BackImage starts with
        // noClickSpr, and NullImage starts inactive.
        var marker = UI(null, "ActivityCanvas", typeof(Canvas), typeof(ActivityCanvasScript));
        var script = marker.GetComponent<ActivityCanvasScript>();
        script.onClickSpr = BlankSprite("onClick");
        script.noClickSpr = BlankSprite("noClick");
        var back = UI(marker.transform, "BackImage", typeof(Image));
        back.GetComponent<Image>().sprite = script.noClickSpr;
        UI(back.transform, "TimeText", typeof(Text));
        UI(back.transform, "TitleText", typeof(Text));
        UI(back.transform, "NameText", typeof(Text));
        UI(marker.transform, "NullImage", typeof(ActivitySelfScript)).SetActive(false);
        Player.MakePrefab(marker);
        return marker.transform;
    }

    static Transform WayCanvasPrefab()
    {
        // The kuang Image holds three texts; the script's nance and nvce fields get ManText and
        // WomanText, and UrinalText gets no reference.
        var marker = UI(null, "WayCanvas", typeof(WayCanvasScript));
        var script = marker.GetComponent<WayCanvasScript>();
        UI(marker.transform, "Icon", typeof(Image));
        var kuang = UI(marker.transform, "kuang", typeof(Image));
        script.kuang = kuang.GetComponent<Image>();
        script.nance = UI(kuang.transform, "ManText", typeof(Text)).GetComponent<Text>();
        script.nvce = UI(kuang.transform, "WomanText", typeof(Text)).GetComponent<Text>();
        UI(kuang.transform, "UrinalText", typeof(Text));
        Player.MakePrefab(marker);
        return marker.transform;
    }
}
