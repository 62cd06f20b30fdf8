using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;

public class FloorPanelScript : MonoBehaviour
{
    private CanvasGroup group;//首页
    private CanvasGroup linePanelGroup;//引导面板
    private F1PanelScript fPanel;//一楼的介绍面板

    private Button f1Button;
    private Button f2Button;
    private Button f3Button;
    private Button sendButton;//跳转到手机

    private GameObject checkPanel;              //加载时屏蔽点击事件
    private GameObject wayLine;                 //引导线
    private ShowExhibitsPointScript showExhibits;//展品控制脚本

    public GameObject selfPoint;
    private int lastFloor;  //按钮点击存储楼层

    private GameObject navObject0;              //一楼导航线
    private GameObject navObject1;              //二楼导航线
    private GameObject navObject2;              //三楼导航线
    private GameObject navObject3;              //三楼导航线
    private GameObject backButton;               //返回按钮

    void Awake()
    {
        group = GetComponent<CanvasGroup>();

        linePanelGroup = transform.Find("LinePanel").GetComponent<CanvasGroup>();
        fPanel = transform.parent.Find("FPanel").GetComponent<F1PanelScript>();

        checkPanel = transform.Find("CheckPanel").gameObject;
        wayLine = GameObject.Find("Model").transform.Find("WayLine").gameObject;
        showExhibits = GameObject.Find("Model").transform.Find("ModelController").GetComponent<ShowExhibitsPointScript>();
        navObject0 = GameObject.Find("Model").transform.Find("ModelController/BulidModel/1/1/NavObject").gameObject;
        navObject1 = GameObject.Find("Model").transform.Find("ModelController/BulidModel/2/2/NavObject").gameObject;
        navObject2 = GameObject.Find("Model").transform.Find("ModelController/BulidModel/3/3/NavObject").gameObject;
        navObject3 = GameObject.Find("Model").transform.Find("ModelController/BulidModel/3/4/NavObject").gameObject;
        backButton = transform.Find("BackStaPanelButton").gameObject;
        f1Button = transform.Find("F1Button").GetComponent<Button>();
        f1Button.onClick.AddListener(() =>
        {
            FloorButtonClick(1);
        });
        f2Button = transform.Find("F2Button").GetComponent<Button>();
        f2Button.onClick.AddListener(() =>
        {
            FloorButtonClick(2);
        });
        f3Button = transform.Find("F3Button").GetComponent<Button>();
        f3Button.onClick.AddListener(() =>
        {
            FloorButtonClick(3);
        });
        sendButton = transform.Find("SendButton").GetComponent<Button>();
        sendButton.onClick.AddListener(SendButtonClick);
    }

    public void OnEnter()
    {
        group.DOFade(1f, 0.5f);
        checkPanel.SetActive(true);
        group.blocksRaycasts = true;

        wayLine.SetActive(true);
        wayLine.GetComponent<ShowWayLineScript>().isDraw = false;
        wayLine.GetComponent<ShowWayLineScript>().n = 0;
        wayLine.transform.Find("Line").GetComponent<TrailRenderer>().Clear();

        sendButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        sendButton.GetComponent<Image>().raycastTarget = false;

        //引导点失活
        navObject0.SetActive(false);
        navObject1.SetActive(false);
        navObject2.SetActive(false);
        navObject3.SetActive(false);
        Invoke("ChangeBackButton", 1f);
        selfPoint.SetActive(false);
    }

    public void OnExit()
    {
        group.DOFade(0f, 0.5f);
        group.blocksRaycasts = false;

        linePanelGroup.DOFade(1f, 0.5f);

        wayLine.SetActive(false);
        backButton.SetActive(false);
    }
    //显示返回按钮
    private void ChangeBackButton()
    {
        backButton.SetActive(true);
    }
    //选择楼层按钮点击回调
    private void FloorButtonClick(int n)
    {
        checkPanel.gameObject.SetActive(true);
        lastFloor = n;
        GameController.instance.selfPointSate = true;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("unity_show_floor_detail",n);
#endif
    }

    //选择楼层回调
    public void FButtonClick(string jsonInfo)
    {
        JsonData data = JsonMapper.ToObject(jsonInfo);
        int n = int.Parse(data["floor"].ToString());
        if (n == -1)
        {
            n = lastFloor;
        }
        GameController.instance.floorNum = n - 1;
        if (n == 1)
        {
            EventCenter.Broadcast(EventDefine.F1EnterAni);//进入一楼动画
        }
        else if (n == 2)
        {
            EventCenter.Broadcast(EventDefine.F2EnterAni);//进入二楼动画
        }
        else
        {
            EventCenter.Broadcast(EventDefine.F3EnterAni);//进入三楼动画
        }

        checkPanel.SetActive(true);

        showExhibits.ShowExhibits(data);
        fPanel.OnEnter();
        OnExit();
    } 

    //跳转到手机
    private void SendButtonClick()
    {
        checkPanel.gameObject.SetActive(true);
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("unity_send_to_phone");
#endif
    }
}
