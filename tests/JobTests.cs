using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of shared/JOBS.md, from the start.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Job01_StartButtonSpreadsTheFloors()
    {
        Do("click Canvas/StartPanel/StartButton", "wait 1");
        Assert.Equal(new[] { "unity_show_floor()" }, Host);
        Assert.Equal(0, Get<CanvasGroup>("Canvas/StartPanel").alpha);
        Assert.Equal(1, Get<CanvasGroup>("Canvas/FloorPanel").alpha);
        Near(At("Model/Model1Point").position, At("Model/ModelController/1").position);
        Near(At("Model/Model3Point").position, At("Model/ModelController/3").position);
        Assert.False(At("Model/ModelController/BulidModel").gameObject.activeSelf);
    }
}
