/*
 * Holds scene-wide state in public fields, reached through the static instance that Awake sets, so
 * the last GameController to wake replaces any earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public int floorNum;                    //侧滑菜单楼层索引
    public bool showExhibitsPoint;          //展品点显示状态

    public int t;                           //记录点击导航顺序
    public bool selfPointSate = true;       //停车点显示状态
    public Text text;
    public bool isCanClick;

    void Awake()
    {
        instance = this;
    }
}
