/*
 * Checks the program's rules in two ways. Reflection calls go into twelve numbered families of
 * polygon tools and route trees, each run against the same rotated L outline and axis-aligned U.
 * Scripted scene sessions from SceneTest click buttons and send JSON messages, then read the scene
 * tree, GameController state, the log and the recorded host calls. Family types are found by name
 * at run time, and their methods are picked by name, argument count and first parameter type. The
 * route tests call SetTargetNode, then UpdateNavTree, before they read nextPoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the polygon and route rules of each nav family, the event centre,
/// the JSON that chooses floors and types, and the image loader.
/// </summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// Yields 1 to 12, one theory case per family, so each rule below runs once for every _F1 to
    /// _F12 type.
    /// </summary>
    public static IEnumerable<object[]> Families()
    {
        return Enumerable.Range(1, 12).Select(f => new object[] { f });
    }

    /// <summary>
    /// An L in the world's x-z plane, turned 30 degrees so that no edge lies along an axis: the
    /// square (4..10, 4..10) is cut out of (0..10, 0..10).
    /// </summary>
    static Vector3 L(float u, float v)
    {
        // cos 30° ≈ 0.866 and sin 30° = 0.5, so L(10, 0) lands at (8.66, 0, 5) and L(0, 10) at
        // (-5, 0, 8.66).
        float c = (float)Math.Cos(Math.PI / 6), s = (float)Math.Sin(Math.PI / 6);
        return new Vector3(u * c - v * s, 0, u * s + v * c);
    }

    /// <summary>
    /// L is linear, so L(u, v) lies inside this outline exactly when (u, v) lies inside the
    /// unrotated L; the test points below are chosen that way.
    /// </summary>
    static readonly List<Vector3> Outline = new List<Vector3> { L(0, 0), L(10, 0), L(10, 4), L(4, 4), L(4, 10), L(0, 10) };

    /// <summary>A U along the axes: the notch (3..7, 3..10) is cut out of (0..10, 0..10).</summary>
    static readonly List<Vector3> U = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(7, 0, 10),
                                                          new Vector3(7, 0, 3), new Vector3(3, 0, 3), new Vector3(3, 0, 10), new Vector3(0, 0, 10) };

    /// <summary>
    /// Assembly.GetType returns null when no type has that name, e.g. "Tools_F13".
    /// </summary>
    static Type Family(string kind, int f) { return typeof(ModelManager).Assembly.GetType(kind + "_F" + f); }

    static object Call(Type type, object target, string method, params object[] args)
    {
        // The first parameter's type is compared with args[0]'s runtime type to tell overloads
        // apart, so at least one argument is needed; a null target calls a static method.
        return type.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length
                                            && m.GetParameters()[0].ParameterType == args[0].GetType()).Invoke(target, args);
    }

    [Theory]
    [MemberData(nameof(Families))]
    public void PointsInsideTheOutlineAndOutsideItsNotch(int f)
    {
        Type tools = Family("Tools", f);
        // L(2, 8) lies in the upright arm (u below 4), and L(8, 2) lies in the foot (v below 4).
        Assert.True((bool)Call(tools, null, "PolygonIsContainPoint", L(2, 8), Outline));
        Assert.True((bool)Call(tools, null, "PolygonIsContainPoint", L(8, 2), Outline));
        // L(7, 7) falls in the cut square, and L(12, 2) lies beyond u = 10.
        Assert.False((bool)Call(tools, null, "PolygonIsContainPoint", L(7, 7), Outline));
        Assert.False((bool)Call(tools, null, "PolygonIsContainPoint", L(12, 2), Outline));
    }

    [Theory]
    [MemberData(nameof(Families))]
    public void SegmentsCrossTheWallOnlyAcrossTheNotch(int f)
    {
        Type tools = Family("Tools", f);
        // The midpoint L(5, 5) is inside the cut square, so this segment leaves the L and
        // re-enters it.
        Assert.True((bool)Call(tools, null, "PolygonLineIsCross", L(2, 8), L(8, 2), Outline));
        // Each of these stays in one arm: u = 2 runs up the upright, and v between 2 and 3 runs
        // along the foot.
        Assert.False((bool)Call(tools, null, "PolygonLineIsCross", L(2, 8), L(2, 2), Outline));
        Assert.False((bool)Call(tools, null, "PolygonLineIsCross", L(3, 3), L(8, 2), Outline));
        // Then the U, with more corners: a vertical segment up into the notch's floor crosses it,
        // one that slants below it does not.
        Assert.True((bool)Call(tools, null, "PolygonLineIsCross", new Vector3(5, 0, 1), new Vector3(5, 0, 5), U));
        // The segment above meets the notch floor z = 3 at x = 5, between 3 and 7; this one never
        // reaches z = 3.
        Assert.False((bool)Call(tools, null, "PolygonLineIsCross", new Vector3(8, 0, 1), new Vector3(6, 0, 2), U));
    }

    [Theory]
    [MemberData(nameof(Families))]
    public void RouteBendsThroughTheWaypointAndGoesStraightWhenClear(int f)
    {
        // The outline moved so that the target stands at the world's origin.
        Type type = Family("NavTree", f);
        // L(-4.5, 1.5) + L(8, 2) = L(3.5, 3.5), so in unshifted terms the waypoint sits just
        // inside the notch's inner corner L(4, 4).
        object tree = Activator.CreateInstance(type, Outline.Select(p => p - L(8, 2)).ToList(), new List<Vector3> { L(-4.5f, 1.5f) });
        Call(type, tree, "SetTargetNode", Vector3.zero);
        // L(-6, 6) is L(2, 8) before the shift; its straight line to the target crosses the notch,
        // so the route must bend.
        Call(type, tree, "UpdateNavTree", L(-6, 6));
        FieldInfo next = type.GetField("nextPoint");
        Near(L(-4.5f, 1.5f), (Vector3)next.GetValue(tree));
        // L(-6, 0) is L(2, 2), which sees the target L(8, 2) along the foot.
        Call(type, tree, "UpdateNavTree", L(-6, 0));
        Near(Vector3.zero, (Vector3)next.GetValue(tree));
    }

    [Theory]
    [MemberData(nameof(Families))]
    public void RouteThatNoWaypointReachesLeavesTheNextPointAlone(int f)
    {
        Type type = Family("NavTree", f);
        FieldInfo next = type.GetField("nextPoint");
        // The waypoint L(1, 9) is seen from L(2, 8), but its line to L(8, 2) passes L(4.5, 5.5),
        // inside the cut square.
        object tree = Activator.CreateInstance(type, Outline, new List<Vector3> { L(1, 9) });
        Call(type, tree, "SetTargetNode", L(8, 2));
        Call(type, tree, "UpdateNavTree", L(2, 8));
        Assert.Equal(Vector3.zero, (Vector3)next.GetValue(tree));
        // Waypoints in U's left arm, one of whose sight lines grazes the notch's corner.
        tree = Activator.CreateInstance(type, U, new List<Vector3> { new Vector3(2.7f, 0, 8.7f), new Vector3(3.1f, 0, 1.1f), new Vector3(0.7f, 0, 0.4f) });
        // The line from (2.7, 8.7) to (3.1, 1.1) meets z = 3 at exactly x = 3. The line from (0.7,
        // 0.4) to the target meets z = 3 at x ≈ 3.06, across the notch floor.
        Call(type, tree, "SetTargetNode", new Vector3(8.5f, 0, 9));
        Call(type, tree, "UpdateNavTree", new Vector3(1.5f, 0, 9));
        Assert.Equal(Vector3.zero, (Vector3)next.GetValue(tree));
    }

    [Fact]
    public void EventCenterCallsEveryListenerOfTheEventUntilRemoved()
    {
        int first = 0, second = 0;
        CallBack one = () => first++, two = () => second++;
        // Both delegates listen to F2BackAni, so the first broadcast calls each once.
        EventCenter.AddListener(EventDefine.F2BackAni, one);
        EventCenter.AddListener(EventDefine.F2BackAni, two);
        EventCenter.Broadcast(EventDefine.F2BackAni);
        // A broadcast of another event must call neither delegate.
        EventCenter.Broadcast(EventDefine.F3BackAni);
        EventCenter.RemoveListener(EventDefine.F2BackAni, one);
        EventCenter.Broadcast(EventDefine.F2BackAni);
        EventCenter.RemoveListener(EventDefine.F2BackAni, two);
        // With both delegates removed, this broadcast calls nothing, which leaves totals of 1 and
        // 2.
        EventCenter.Broadcast(EventDefine.F2BackAni);
        Assert.Equal(1, first);
        Assert.Equal(2, second);
    }

    [Fact]
    public void FloorMinusOneTakesTheLastTappedFloor()
    {
        // F3 is tapped, then FButtonClick comes with floor -1, so the tapped button decides the
        // floor.
        Do("click Canvas/StartPanel/StartButton", "wait 1", "click Canvas/FloorPanel/F3Button",
           "send FloorPanel FButtonClick {\"floor\":-1,\"list1\":[]}", "wait 1");
        // The F3 button is expected to give floorNum 2.
        Assert.Equal(2, Game.floorNum);
        Near(new Vector3(0, 27, -10), Camera.main.transform.position);
    }

    [Fact]
    public void FloorButtonOnlyClearsForMinusOneAndRightAfterCounts()
    {
        EnterFloor(1, "[" + Exhibit(3, "33") + "]");
        Do("send Canvas/FPanel FloorButtonClick {\"floor\":-1,\"list1\":[]}");
        // Floor -1 removes floor 1's exhibit markers and sets floorNum to 0.
        Assert.Equal(0, At("Model/ModelController/1/1/Exhibits").childCount);
        Assert.Equal(0, Game.floorNum);
        // A count message for floor 2 comes just before a click for floor 3; neither floor should
        // gain markers.
        Do("send Canvas/FPanel ShowExhibitionNum {\"floor\":2,\"list1\":[" + Exhibit(5, "33", extra: ",\"exhibt_num\":\"4\"") + "]}",
           "send Canvas/FPanel FloorButtonClick {\"floor\":3,\"list1\":[" + Exhibit(6, "33") + "]}");
        Assert.Equal(1, Game.floorNum);
        Assert.Equal(0, At("Model/ModelController/2/2/Exhibits").childCount);
        Assert.Equal(0, At("Model/ModelController/3/3/Exhibits").childCount);
    }

    [Fact]
    public void ActivitiesOnFloorZeroShowThePlaceholder()
    {
        EnterFloor(2);
        Do("send Canvas/FPanel ShowActivie {\"floor\":0,\"list\":[]}");
        Transform marker = At("Model/ModelController/2/2/Activity").GetChild(0);
        Assert.False(marker.Find("BackImage").gameObject.activeSelf);
        Assert.True(marker.Find("NullImage").gameObject.activeSelf);
        // Player writes failures into Log with an "error:" prefix, and none may name
        // ActivityCanvasScript.
        Assert.DoesNotContain(Log, line => line.StartsWith("error:") && line.Contains("ActivityCanvasScript"));
    }

    [Fact]
    public void RouteOfAnUnknownTypeDrawsNothing()
    {
        EnterFloor(1);
        // Type 3 is asked for floor 2 while floor 1 is shown.
        Do("send ModelController DrawLine {\"end\":\"-4772,479,-240\",\"end_icon\":\"\",\"floor\":2,\"man_use\":-1,\"start\":\"2633,-4867,-240\",\"start_icon\":\"\",\"type\":3}",
           "wait 2");
        Assert.Equal(1, Game.floorNum);
        Assert.Equal(1, At("Model/ModelController/2/2/NavObject").childCount);
        // Floor 2's NavObject keeps its one child but stays inactive.
        Assert.False(At("Model/ModelController/2/2/NavObject").gameObject.activeSelf);
    }

    [Fact]
    public void TargetOutsideTheWallsLetsTheHostCloseTheRouteOnce()
    {
        EnterFloor(1);
        // The end point lies outside floor 1's walls. NavOver is sent twice to check that the host
        // hears set_nav_can_close(true) only once.
        Do("send ModelController DrawLine {\"end\":\"5000,3000,0\",\"end_icon\":\"\",\"floor\":1,\"man_use\":-1,\"start\":\"-5353,3599,0\",\"start_icon\":\"\",\"type\":1}",
           "wait 2.5", "send DrawPoint NavOver", "send DrawPoint NavOver");
        Assert.Equal(new[] { "set_nav_can_close(true)" }, Host.Where(c => c.StartsWith("set_nav")));
        Assert.Equal(1, Game.t);
        // The DrawPoint trail must hold no points.
        Assert.Empty(At("Model/ModelController/1/1/NavObject/DrawPoint").GetComponent<TrailRenderer>().points);
    }

    [Fact]
    public void SelfPointStaysHiddenAfterLeavingTheFloorView()
    {
        EnterFloor(1);
        // After Back, a self point for floor 2 arrives.
        Do("click Canvas/FPanel/BackButton", "send ModelController ShowSelfPoint 3724,3630,0,2");
        Assert.Equal(1, Game.floorNum);
        Assert.False(At("Model/ModelController/2/2/SelfPoint").gameObject.activeSelf);
    }

    [Fact]
    public void ChosenExhibitStandsOutAndTheOthersFade()
    {
        // Exhibit 3 becomes child 0 and exhibit 4 becomes child 1.
        EnterFloor(1, "[" + Exhibit(3, "33") + "," + Exhibit(4, "900") + "]");
        Do("send ModelController ExhibitionInformation 3", "wait 0.6");
        Transform exhibits = At("Model/ModelController/1/1/Exhibits");
        Image chosen = exhibits.GetChild(0).Find("Button").GetComponent<Image>(), other = exhibits.GetChild(1).Find("Button").GetComponent<Image>();
        Assert.Same(exhibits.GetChild(0).GetComponent<ExhibitsPointButtonScript>().sprite1, chosen.sprite);
        // The chosen button takes sprite1 at scale 1.2, and the other turns fully transparent and
        // stops catching raycasts.
        Near(new Vector3(1.2f, 1.2f, 1), chosen.transform.localScale);
        Assert.Equal(0, other.color.a);
        Assert.False(other.raycastTarget);
        // ChangeButtonImage restores sprite0 and the scale (0.007, 0.01, 1).
        Do("send ModelController ChangeButtonImage", "wait 0.6");
        Assert.Same(exhibits.GetChild(0).GetComponent<ExhibitsPointButtonScript>().sprite0, chosen.sprite);
        Near(new Vector3(0.007f, 0.01f, 1), chosen.transform.localScale);
    }

    [Fact]
    public void ImageLoaderTakesOnlyImagesAndCountsEveryFile()
    {
        // The Guid gives each run its own folder.
        string dir = Path.Combine(Path.GetTempPath(), "guide-images-" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        try
        {
            string png = Path.Combine(Application.streamingAssetsPath, "Image/F0/Big/0.png");
            File.Copy(png, Path.Combine(dir, "0.png"));
            // The small PNG is copied under a .jpg name, and 2.bmp holds only "BM" and four zero
            // bytes. Of the 4 files, Num should count 2, and load should yield textures 4 and 16
            // wide.
            File.Copy(Path.Combine(Application.streamingAssetsPath, "Image/F0/Small/0.png"), Path.Combine(dir, "1.jpg"));
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");
            File.WriteAllBytes(Path.Combine(dir, "2.bmp"), new byte[] { (byte)'B', (byte)'M', 0, 0, 0, 0 });
            LoadImage loader = Get<LoadImage>("Images");
            Assert.Equal(2, loader.Num(dir));
            Assert.Equal(4, loader.FileNum(dir));
            loader.load(dir);
            Assert.Equal(new[] { 4, 16 }, loader.allTex2d.Select(t => t.width));
        }
        finally
        {
            // Removes the folder and its files even when an assertion fails.
            Directory.Delete(dir, true);
        }
    }
}
