using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test through the start: a fresh scene 0 from SceneBuilder, driven by the start's own commands.
/// </summary>
public abstract class SceneTest
{
    protected readonly Session session;
    /// <summary>What the start printed during this test; each error is shown once a test.</summary>
    protected readonly List<string> Log = new List<string>();

    protected SceneTest()
    {
        Player.output = Log.Add;
        ((HashSet<string>)typeof(Player).GetField("errorsShown", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        AndroidJavaObject.calls.Clear();
        session = new Session();
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines) session.Do(line);
    }

    protected static List<string> Host { get { return AndroidJavaObject.calls; } }

    protected static Transform At(string path) { return Session.Lookup(path); }

    protected static T Get<T>(string path) { return At(path).GetComponent<T>(); }

    protected static GameController Game { get { return GameController.instance; } }

    /// <summary>Start screen, then the floor view of floor n with the given exhibit list.</summary>
    protected void EnterFloor(int n, string list = "[]")
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1", "click Canvas/FloorPanel/F" + n + "Button",
           "send FloorPanel FButtonClick {\"floor\":" + n + ",\"list1\":" + list + "}", "wait 1.2");
    }

    protected static string Exhibit(int id, string x, string unselect = "none", string selected = "none", string extra = "")
    {
        return "{\"exhibition_id\":" + id + ",\"icon_selected\":\"" + selected + "\",\"icon_unselect\":\"" + unselect
             + "\",\"m_x\":\"" + x + "\",\"m_y\":\"444\",\"m_z\":\"555\"" + extra + "}";
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
    }
}
