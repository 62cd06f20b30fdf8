/*
 * Drives the app through scripted steps and host messages and checks the scene that results, one
 * scenario per test. Do takes steps such as click, send, key, drag, pinch and wait. At and Get
 * find transforms and components by path, and Near compares vectors. Host holds, as strings, the
 * calls the app has made to its host app. Many scenarios begin on a floor reached with EnterFloor,
 * with JSON payloads built inline or with Exhibit and Event. The last tests build helper objects
 * directly and advance the loop with Player.Frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MadGoat_SSAA;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, from the start.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Three route points; LineMovesThroughTheGivenPoints checks the line against the middle one
    /// (1,0,0) and the last one (1,1,0).
    /// </summary>
    static readonly string Route = "{\"route\":{\"num\":3,\"Position\":[\"0,0,0\",\"1,0,0\",\"1,1,0\"]}}";

    [Fact]
    public void StartButtonSpreadsTheFloors()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1");
        // Exactly one host call follows the start tap and a second's wait, so the button reports
        // once and nothing else is sent.
        Assert.Equal(new[] { "unity_show_floor()" }, Host);
        Assert.Equal(0, Get<CanvasGroup>("Canvas/StartPanel").alpha);
        Assert.Equal(1, Get<CanvasGroup>("Canvas/FloorPanel").alpha);
        // Spread means each floor sits on its ModelNPoint marker in world space; floors 1 and 3
        // are checked.
        Near(At("Model/Model1Point").position, At("Model/ModelController/1").position);
        Near(At("Model/Model3Point").position, At("Model/ModelController/3").position);
        Assert.False(At("Model/ModelController/BulidModel").gameObject.activeSelf);
        // Turned off and on again, the model still answers the start button.
        Do("click Canvas/FloorPanel/BackStaPanelButton", "wait 1");
        At("Model").gameObject.SetActive(false);
        At("Model").gameObject.SetActive(true);
        Do("click Canvas/StartPanel/StartButton", "wait 1");
        Near(At("Model/Model3Point").position, At("Model/ModelController/3").position);
    }

    [Fact]
    public void DragSpinsTheBuildingAndGlidesAfterRelease()
    {
        Transform building = At("Model/ModelController/BulidModel");
        Do("drag 60 0");
        // A 60-unit sideways drag leaves the z angle between 300 and 359. Euler angles read back
        // in 0 to 360, so this is a turn of 1 to 60 degrees the negative way.
        float released = building.localEulerAngles.z;
        Assert.InRange(released, 300, 359);
        // The start button is hidden while the building is being turned.
        Assert.False(At("Canvas/StartPanel/StartButton").gameObject.activeSelf);
        Do("wait 0.5");
        // Half a second after release the angle is still changing, so the spin keeps gliding.
        Assert.NotEqual(released, building.localEulerAngles.z);
        Do("wait 1.1");
        // By 1.6 s after release the start button is back.
        Assert.True(At("Canvas/StartPanel/StartButton").gameObject.activeSelf);
        Do("drag 0 3000");
        // A 3000-unit vertical drag tilts the building's parent to 40 degrees and no further, to
        // two decimals.
        Assert.Equal(40, building.parent.localEulerAngles.x, 2);
    }

    [Fact]
    public void FloorAnswerEntersTheFloorWithItsExhibits()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1", "click Canvas/FloorPanel/F2Button",
           "send FloorPanel FButtonClick {\"floor\":2,\"list1\":[" + Exhibit(3, "33") + "]}", "wait 1");
        // The answer for floor 2 ends with the detail call for floor 2. Game.floorNum counts from
        // zero, so floor 2 gives 1.
        Assert.Equal("unity_show_floor_detail(2)", Host.Last());
        Assert.Equal(1, Game.floorNum);
        // The chosen floor sits at height 2 and its neighbours 25 below and above it: 2 − 25 = −23
        // for floor 1 and 2 + 25 = 27 for floor 3.
        Assert.Equal(-23, At("Model/ModelController/1").position.y, 3);
        Assert.Equal(2, At("Model/ModelController/2").position.y, 3);
        Assert.Equal(27, At("Model/ModelController/3").position.y, 3);
        // The camera sits 10 in front of the chosen floor at its height: (0, 2, −10) for floor 2.
        Near(new Vector3(0, 2, -10), Camera.main.transform.position);
        // One exhibit in list1 gives one marker under floor 2's Exhibits.
        Assert.Equal(1, At("Model/ModelController/2/2/Exhibits").childCount);
        Assert.Equal(1, Get<CanvasGroup>("Canvas/FPanel").alpha);
        Assert.Equal(0, Get<CanvasGroup>("Canvas/FloorPanel").alpha);
        Do("wait 1");
        // One more second passes before the check panel is found hidden.
        Assert.False(At("Canvas/FloorPanel/CheckPanel").gameObject.activeSelf);
    }

    [Fact]
    public void SendButtonTakesTapsOnceARouteIsShown()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1", "click Canvas/FloorPanel/SendButton");
        // Before a route is parsed the send button ignores taps, so no send call reaches the host.
        Assert.DoesNotContain("unity_send_to_phone()", Host);
        Do("send Model/WayLine ParseJson " + Route, "wait 0.6", "click Canvas/FloorPanel/SendButton");
        // After ParseJson and 0.6 s the same tap goes through.
        Assert.Equal("unity_send_to_phone()", Host.Last());
    }

    [Fact]
    public void BackToStartReturnsTheFloorsIntoTheBuilding()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1.1", "click Canvas/FloorPanel/BackStaPanelButton", "wait 1");
        Assert.Equal("unity_back_show_main()", Host.Last());
        Assert.Equal(1, Get<CanvasGroup>("Canvas/StartPanel").alpha);
        // Back at start, floor 2 returns to the origin at scale 0.0006 and is hidden, while the
        // whole-building model shows again.
        Near(Vector3.zero, At("Model/ModelController/2").position);
        Assert.Equal(0.0006f, At("Model/ModelController/2").localScale.x, 6);
        Assert.True(At("Model/ModelController/BulidModel").gameObject.activeSelf);
        Assert.False(At("Model/ModelController/2").gameObject.activeSelf);
    }

    [Fact]
    public void FloorButtonSwitchesTheFloorView()
    {
        EnterFloor(1);
        Do("send Canvas/FPanel FloorButtonClick {\"floor\":3,\"list1\":[" + Exhibit(7, "33") + "]}", "wait 0.5");
        // Switching to floor 3 turns floor 1's controller off at scale 0.0007 and floor 3's on. It
        // also moves the camera to height 27.
        Assert.False(Get<ModelController>("Model/ModelController/1").enabled);
        Assert.Equal(0.0007f, At("Model/ModelController/1").localScale.x, 6);
        Assert.True(Get<ModelController>("Model/ModelController/3").enabled);
        Near(new Vector3(0, 27, -10), Camera.main.transform.position);
        // The exhibit sent with the switch lands under floor 3.
        Assert.Equal(1, At("Model/ModelController/3/3/Exhibits").childCount);
    }

    [Fact]
    public void ExhibitCountsShowOnTheirBadges()
    {
        EnterFloor(1);
        Do("send Canvas/FPanel ShowExhibitionNum {\"floor\":2,\"list1\":[" + Exhibit(5, "33", extra: ",\"exhibt_num\":\"12\"") + "]}");
        // A count for floor 2 also turns on that floor's controller.
        Assert.True(Get<ModelController>("Model/ModelController/2").enabled);
        // The first marker under floor 2 carries a child named Image, shown with the exhibt_num
        // value as its text.
        Transform badge = At("Model/ModelController/2/2/Exhibits").GetChild(0).Find("Image");
        Assert.True(badge.gameObject.activeSelf);
        Assert.Equal("12", badge.Find("Text").GetComponent<Text>().text);
    }

    /// <summary>
    /// Builds one activity as ShowActivie reads it: id, date and time, category as title, name, and
    /// a local position of (100, 200, 0). The date part is fixed, and the time of day is two hours
    /// past the current clock.
    /// </summary>
    static string Event(string id, string title, string name)
    {
        return "{\"active_id\":\"" + id + "\",\"active_date\":\"2026-12-14 " + DateTime.Now.AddHours(2).ToString("HH:mm")
             + "\",\"cate_name\":\"" + title + "\",\"active_name\":\"" + name
             + "\",\"active_m_x\":\"100\",\"active_m_y\":\"200\",\"active_m_z\":\"0\"}";
    }

    [Fact]
    public void ActivitiesShowTheirEventsAndTheClickedOneOnTop()
    {
        EnterFloor(1);
        Do("send Canvas/FPanel ShowActivie {\"floor\":2,\"list\":[" + Event("a1", "Talk", "Curator") + "," + Event("a2", "Tour", "Guide") + "]}",
           "send ModelController ActivityClick a2");
        Transform activity = At("Model/ModelController/2/2/Activity");
        // Each event becomes one child of Activity, in list order, so a2 is the second.
        Assert.Equal(2, activity.childCount);
        Transform tour = activity.GetChild(1);
        // The position fields become the card's localPosition.
        Near(new Vector3(100, 200, 0), tour.localPosition);
        Assert.Equal("Tour", tour.Find("BackImage/TitleText").GetComponent<Text>().text);
        // Names are shown in brackets: Guide gives "[ Guide ]".
        Assert.Equal("[ Guide ]", tour.Find("BackImage/NameText").GetComponent<Text>().text);
        Assert.Equal("[ Curator ]", activity.GetChild(0).Find("BackImage/NameText").GetComponent<Text>().text);
        // The pattern allows a leading minus and checks only the shape of the time text. It
        // therefore holds whether the fixed date lies ahead or behind.
        Assert.Matches(@"^-?\d\d:\d\d:\d", tour.Find("BackImage/TimeText").GetComponent<Text>().text);
        // The clicked card is raised to sortingOrder 1 and shows the onClick sprite, while the
        // other keeps noClick.
        Assert.Equal(1, tour.GetComponent<Canvas>().sortingOrder);
        Assert.Equal("onClick", tour.Find("BackImage").GetComponent<Image>().sprite.name);
        Assert.Equal("noClick", activity.GetChild(0).Find("BackImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BackButtonReturnsToTheSpreadFloors()
    {
        EnterFloor(2);
        Do("click Canvas/FPanel/BackButton", "wait 1");
        Assert.Equal("unity_back_show_floor()", Host.Last());
        // Back from floor 2, the camera returns to (0, 1, −10) and floor 2 to its spread point.
        Near(new Vector3(0, 1, -10), Camera.main.transform.position);
        Near(At("Model/Model2Point").position, At("Model/ModelController/2").position);
        // Floor 1's SelfPoint is hidden and Game.selfPointSate is false.
        Assert.False(At("Model/ModelController/1/1/SelfPoint").gameObject.activeSelf);
        Assert.False(Game.selfPointSate);
    }

    [Fact]
    public void TappedMarkerTurnsSelectedAndTellsTheHost()
    {
        // A real image under StreamingAssets, given as a file URL.
        string png = "file://" + Path.Combine(Application.streamingAssetsPath, "Image/F0/Big/0.png");
        EnterFloor(1, "[" + Exhibit(16, "33", png, "file:///missing.png") + "]");
        Transform button = At("Model/ModelController/1/1/Exhibits").GetChild(0).Find("Button");
        // Before the tap, the marker's button shows a sprite 16 pixels wide.
        Assert.Equal(16, button.GetComponent<Image>().sprite.rect.width);
        Do("click Model/ModelController/1/1/Exhibits/ExhibitsPoint(Clone)/Button", "wait 1");
        // After the tap and a second, it shows one 8 wide at scale 1.2, and the host hears the
        // marker's id, 16.
        Assert.Equal(8, button.GetComponent<Image>().sprite.rect.width);
        Near(new Vector3(1.2f, 1.2f, 1), button.localScale);
        Assert.Equal("unity_exhibition_mark_click(16)", Host.Last());
    }

    [Fact]
    public void ExhibitDetailShowsOnlyThatMarkerUntilReturnFloor()
    {
        EnterFloor(1, "[" + Exhibit(3, "33") + "]");
        // Details for an exhibit on floor 2 move the view there (floorNum 1, camera height 2).
        // They show that single marker under floor 2's Exhibits, with the F2 button image on.
        Do("send ModelController ExhibitInformation " + Exhibit(9, "4337", extra: ",\"floor\":2"), "wait 0.5");
        Assert.Equal(1, Game.floorNum);
        Near(new Vector3(0, 2, -10), Camera.main.transform.position);
        Transform exhibits = At("Model/ModelController/2/2/Exhibits");
        Assert.Equal(1, exhibits.childCount);
        Assert.True(At("Canvas/FPanel/F2ButtonImage").gameObject.activeSelf);
        // A tap on the marker reaches the host only after the host has sent isExhibits true.
        Do("click Model/ModelController/2/2/Exhibits/ExhibitsPoint(Clone)/Button");
        Assert.DoesNotContain("unity_exhibition_detail_mark_click()", Host);
        Do("send Model isExhibits true", "click Model/ModelController/2/2/Exhibits/ExhibitsPoint(Clone)/Button");
        Assert.Equal("unity_exhibition_detail_mark_click()", Host.Last());
        // ReturnFloor removes the marker, hides the F2 button image and lets the back button take
        // taps again.
        Do("send ModelController ReturnFloor", "wait 0.6");
        Assert.Equal(0, exhibits.childCount);
        Assert.False(At("Canvas/FPanel/F2ButtonImage").gameObject.activeSelf);
        Assert.True(Get<CanvasGroup>("Canvas/FPanel/BackButton").blocksRaycasts);
    }

    [Fact]
    public void ExhibitOpensFromTheStartScreenAndBackToStartCloses()
    {
        // StartToExhibits opens floor 3 straight from the start screen. The floor panel fades in,
        // floorNum becomes 2 and floor 3's controller turns on.
        Do("send Model StartToExhibits " + Exhibit(4, "-6598", extra: ",\"floor\":3"), "wait 1");
        Assert.Equal(1, Get<CanvasGroup>("Canvas/FPanel").alpha);
        Assert.Equal(2, Game.floorNum);
        Assert.True(Get<ModelController>("Model/ModelController/3").enabled);
        Transform exhibits = At("Model/ModelController/3/3/Exhibits");
        Assert.Equal(1, exhibits.childCount);
        Do("send Model isExhibits true", "click Model/ModelController/3/3/Exhibits/ExhibitsPoint(Clone)/Button");
        Assert.Equal("unity_exhibition_detail_mark_click()", Host.Last());
        // The detail tap also clears the floor's markers.
        Assert.Equal(0, exhibits.childCount);
        Do("send Model BackToStart", "wait 1");
        // BackToStart puts floor 3 back under the building model and shows the start panel instead
        // of the floor panel.
        Assert.NotNull(At("Model/ModelController/BulidModel/3"));
        Assert.Equal(1, Get<CanvasGroup>("Canvas/StartPanel").alpha);
        Assert.Equal(0, Get<CanvasGroup>("Canvas/FPanel").alpha);
    }

    [Fact]
    public void SceneZeroHandsTheExhibitToSceneOne()
    {
        // Key L leaves scene zero, so its Tiaozhuan object is gone. Data keeps the exhibit, whose
        // x of 4337 is the second XML exhibit's, and it lands on floor 2 (floorNum 1) at that
        // exhibit's XML position.
        Do("key L", "wait 1");
        Assert.Null(At("Tiaozhuan"));
        Assert.Contains("4337", Data.Instance.data);
        Assert.Equal(1, Game.floorNum);
        Near(new Vector3(4337, -888, -240), At("Model/ModelController/2/2/Exhibits").GetChild(0).localPosition);
    }

    [Fact]
    public void FloorTurnsTiltsAndZoomsWithinItsLimits()
    {
        EnterFloor(1);
        Transform floor = At("Model/ModelController/1");
        // A sideways drag turns the floor's first child about z.
        Do("drag 100 0");
        Assert.NotEqual(0, floor.GetChild(0).localEulerAngles.z);
        // A large drag the other way tilts the floor to the same 40-degree limit as the
        // building's.
        Do("drag 0 -3000");
        Assert.Equal(40, floor.localEulerAngles.x, 2);
        // The pinch 100 1000 ends at scale 0.0009 and the pinch 1000 100 at 0.0004, each held at a
        // limit.
        Do("pinch 100 1000 1");
        Assert.Equal(0.0009f, floor.localScale.x, 6);
        Do("pinch 1000 100 1");
        Assert.Equal(0.0004f, floor.localScale.x, 6);
        // Switching to floor 2 with an empty list sets floor 1 back to a fixed pose and zeroes its
        // child's turn.
        Do("send Canvas/FPanel FloorButtonClick {\"floor\":2,\"list1\":[]}", "wait 0.5");
        Near(new Vector3(326.688f, 182.505f, 40.169f), floor.localEulerAngles);
        Near(Vector3.zero, floor.GetChild(0).localEulerAngles);
    }

    [Fact]
    public void SelfPointGoesToItsFloorAndFacesTheCamera()
    {
        EnterFloor(1);
        // Key P shows floor 3's SelfPoint at about (3724, 3630, 0), within 0.5, and moves the
        // camera to floor 3's height of 27.
        Do("key P", "wait 1");
        Transform self = At("Model/ModelController/3/3/SelfPoint");
        Assert.True(self.gameObject.activeSelf);
        Near(new Vector3(3724, 3630, 0), self.localPosition, 0.5f);
        Near(new Vector3(0, 27, -10), Camera.main.transform.position);
        // The point's local z axis, rotated into world space, must point at the camera's
        // CameraPoint.
        Vector3 toCamera = (At("Main Camera/CameraPoint").position - self.position).normalized;
        Near(toCamera, self.rotation * new Vector3(0, 0, 1));
    }

    /// <summary>
    /// The distance of p from the line through a and b is the cross product's length (the
    /// parallelogram's area) divided by the base. With a = (0,0,0), b = (2,0,0) and p = (1,1,0),
    /// the cross product is (0,0,2), giving 2 / 2 = 1.
    /// </summary>
    static float Offset(Vector3 p, Vector3 a, Vector3 b)
    {
        return Vector3.Cross(b - a, p - a).magnitude / (b - a).magnitude;
    }

    /// <summary>The trail runs from start to end and bends round the wall's corner on the way.</summary>
    static void WalkedRound(Transform navObject, Vector3 start, Vector3 end)
    {
        List<Vector3> trail = navObject.Find("DrawPoint").GetComponent<TrailRenderer>().points;
        // Start and end are local to the nav object, so they are taken to world space to compare
        // with the trail's points.
        Vector3 from = navObject.TransformPoint(start), to = navObject.TransformPoint(end);
        Near(from, trail[0], 0.15f);
        Near(to, trail[trail.Count - 1], 0.15f);
        // A straight walk keeps every point near the start-to-end line, so a point more than 0.3
        // off it shows the bend.
        Assert.True(trail.Max(p => Offset(p, from, to)) > 0.3f, "the route went straight through the wall");
        // Exactly two WayCanvas clones sit among the nav object's children.
        Assert.Equal(2, Enumerable.Range(0, navObject.childCount).Count(i => navObject.GetChild(i).name == "WayCanvas(Clone)"));
    }

    [Fact]
    public void RouteWalksRoundTheWallsThroughTheNavPoints()
    {
        EnterFloor(2);
        // Key H from floor 2 moves the view to floor 1 (floorNum 0), where the route starts at the
        // first XML point (−5353, 3599, 0).
        Do("key H", "wait 4");
        Assert.Equal(0, Game.floorNum);
        Transform navObject = At("Model/ModelController/1/1/NavObject");
        WalkedRound(navObject, new Vector3(-5353, 3599, 0), new Vector3(2202, 805, 0));
        // The third child's label shows 3 free out of 19.
        Assert.Equal("坑位空余：<color=#4a90e2>3</color> / 19", navObject.GetChild(2).Find("kuang/ManText").GetComponent<Text>().text);
    }

    [Fact]
    public void SecondPathWalksItsRouteAndBackToStartReloads()
    {
        // Key Alpha7 moves the camera onto CamTarget1 and walks a route on the building model's
        // floor 1.
        Do("key Alpha7", "wait 4");
        Near(At("NewFunction/CamTarget1").position, Camera.main.transform.position);
        Transform navObject = At("Model/ModelController/BulidModel/1/1/NavObject");
        WalkedRound(navObject, new Vector3(-5353, 3599, 0), new Vector3(2202, 705, 0));
        Do("send NewFunction BackToStart");
        // == is used rather than Assert.Null because a destroyed engine object equals null only
        // through the overloaded operator; the variable still holds the reference. The reload
        // destroys the old nav object and brings Tiaozhuan back.
        Assert.True(navObject == null);
        Assert.NotNull(At("Tiaozhuan"));
        // The I sample: its end marker shows all three counts and its walk starts.
        Do("key I", "wait 2");
        navObject = At("Model/ModelController/BulidModel/1/1/NavObject");
        Assert.True(navObject.gameObject.activeSelf);
        Assert.Equal("便池空余：<color=#4a90e2>19</color> / 19", navObject.GetChild(2).Find("kuang/UrinalText").GetComponent<Text>().text);
    }

    [Fact]
    public void LineMovesThroughTheGivenPoints()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1", "send Model/WayLine ParseJson " + Route, "wait 2.5");
        Transform line = At("Model/WayLine/Line");
        // After 2.5 s the line has reached the last route point, (1, 1, 0).
        Near(new Vector3(1, 1, 0), line.localPosition);
        List<Vector3> trail = line.GetComponent<TrailRenderer>().points;
        // Some trail point lies within 0.05 of the middle point (1, 0, 0) in world space, so the
        // line passed through it rather than cutting the corner.
        Assert.Contains(trail, p => Vector3.Distance(p, line.parent.TransformPoint(new Vector3(1, 0, 0))) < 0.05f);
        // While a route shows, the line panel is hidden and the send button is fully opaque.
        Assert.Equal(0, Get<CanvasGroup>("Canvas/FloorPanel/LinePanel").alpha);
        Assert.Equal(1, Get<Image>("Canvas/FloorPanel/SendButton").color.a);
        // The trail material's texture offset has scrolled past 2 in x.
        Assert.True(line.GetComponent<TrailRenderer>().material.mainTextureOffset.x > 2);
        // CloseWayLine empties the same list held in trail, clearing it in place, and after 0.6 s
        // the line panel shows again.
        Do("send Model/WayLine CloseWayLine", "wait 0.6");
        Assert.Empty(trail);
        Assert.Equal(1, Get<CanvasGroup>("Canvas/FloorPanel/LinePanel").alpha);
    }

    [Fact]
    public void FloorImagesLoadAtTheirRealSize()
    {
        // Each floor has one image, and loaded sprites and textures keep their pixel sizes: 16
        // wide, 12 high and 4 wide.
        AllImage images = Get<AllImage>("Images");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { images.floor0Num, images.floor1Num, images.floor2Num });
        Assert.Equal(16, images.floor2bigSpr[0].rect.width);
        Assert.Equal(12, images.floor1BigTex[0].height);
        Assert.Equal(4, images.floor0SmallSpr[0].rect.width);
    }

    [Fact]
    public void ExhibitPointsComeFromTheXml()
    {
        // The first XML point is on floor 1 at (−5353, 3599, 0), where the routes above start. Of
        // the two exhibits, the second is on floor 2 at (4337, −888, −240).
        PointInfo first = ReadXML.instance.ParseXmlText();
        Assert.Equal(new[] { 1f, -5353, 3599, 0 }, new[] { first.floorNum, first.x, first.y, first.z });
        PointInfo[] exhibits = ReadXML.instance.ExhibitsPoint();
        Assert.Equal(2, exhibits.Length);
        Assert.Equal(new[] { 2f, 4337, -888, -240 }, new[] { exhibits[1].floorNum, exhibits[1].x, exhibits[1].y, exhibits[1].z });
        // A device whose locale writes decimals with a comma reads the same numbers.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal(33.5f, ReadXML.instance.ExhibitsPoint()[0].x);
        }
        finally
        {
            // The culture is restored in finally, so a failing assert cannot leave de-DE in place
            // for later tests.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TestButtonStartsTheGame()
    {
        Do("click Canvas/TestButton");
        // The test button's only effect on the host is one StartGame call.
        Assert.Equal(new[] { "methodFromUnityWithParas(\"StartGame\")" }, Host);
    }

    [Fact]
    public void WheelMotionFollowsItsSpinUpToAQuarter()
    {
        Material material = Get<MeshRenderer>("Wheel").material;
        int motion = Shader.PropertyToID("_MotionAmount");
        Do("key UpArrow 0.5");
        // Holding UpArrow for half a second gives a motion amount between 0.05 and 0.2. Three more
        // seconds reach the cap of 0.25, with the wheel spinning below −25 about x.
        Assert.InRange(material.GetFloat(motion), 0.05f, 0.2f);
        Do("key UpArrow 3");
        Assert.Equal(0.25f, material.GetFloat(motion));
        Assert.True(Get<Rigidbody>("Wheel").angularVelocity.x < -25);
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShader()
    {
        // The shader is constructed before the lookup so that Get finds it by name; a name with no
        // shader throws ArgumentException.
        new Shader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        factory.Dispose();
        // The player runs queued destroys at the end of Frame, so one frame runs before bloom is
        // checked against null with the engine's overloaded ==.
        Player.Frame();
        Assert.True(bloom == null);
    }

    [Fact]
    public void SsaaHelpersReportAndCopy()
    {
        var sampler = new FramerateSampler();
        // Ninety frames of fixed length give the sampler a steady rate. The expected value uses
        // the same 1 / deltaTime, truncated to int.
        for (int i = 0; i < 90; i++)
        {
            Player.Frame();
            sampler.Update();
        }
        Assert.Equal((int)(1f / Time.deltaTime), sampler.CurrentFps);
#pragma warning disable CS0618
        var ssaa = new GameObject("SSAA").AddComponent<MadGoatSSAA_Adv>();
#pragma warning restore CS0618
        var debug = new DebugData(ssaa);
        // The fields are set after DebugData was made and still show through it, so it reads the
        // component rather than copying it at construction.
        ssaa.multiplier = 2;
        ssaa.ssaaUltra = true;
        Assert.Equal(2, debug.multiplier);
        Assert.True(debug.fssaa);
        Assert.Equal(0, new SsaaProfile(1.5f, false, Filter.BICUBIC, 0.9f, 1.2f).sharpness);
        var other = new GameObject("Other").AddComponent<Camera>();
        other.transform.position = new Vector3(3, 2, 1);
        var copy = new GameObject("Copy").AddComponent<Camera>();
        var texture = new RenderTexture(16, 16, 0);
        // CopyFrom takes the other camera's position and targets the given texture.
        copy.CopyFrom(other, texture);
        Near(other.transform.position, copy.transform.position);
        Assert.Same(texture, copy.targetTexture);
    }
}
