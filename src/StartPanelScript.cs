/*
 * Runs the start screen. OnEnter fades its CanvasGroup in, restores the building model's rotation
 * saved in Awake, clears the navigation lines and shows the outer building, then hides the three
 * floor models a quarter second later. The start button fades the panel out, opens the floor
 * panel, broadcasts startAni and asks the current Android activity to run unity_show_floor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartPanelScript : MonoBehaviour {

    private CanvasGroup group;
    private Button startButton;
    private FloorPanelScript floorPanel;
    private BulidModelController bulidModel;
    private ShowExhibitsPointScript showExhibitsPointScript;
    private Vector3 bulidModelRot;

    private GameObject modelFloor1;
    private GameObject modelFloor2;
    private GameObject modelFloor3;

    private GameObject build;

    private void Awake() {
        group = GetComponent<CanvasGroup>();
        floorPanel = transform.parent.Find("FloorPanel").GetComponent<FloorPanelScript>();
        bulidModel = GameObject.Find("Model").transform.Find("ModelController/BulidModel").GetComponent<BulidModelController>();
        showExhibitsPointScript = GameObject.Find("Model").transform.Find("ModelController").GetComponent<ShowExhibitsPointScript>();
        modelFloor1 = bulidModel.transform.Find("1").gameObject;
        modelFloor2 = bulidModel.transform.Find("2").gameObject;
        modelFloor3 = bulidModel.transform.Find("3").gameObject;
        // Captured once at Awake, so every OnEnter restores the rotation the model had then.
        bulidModelRot = bulidModel.transform.localEulerAngles;
        build = bulidModel.transform.Find("New Pf").gameObject;
        startButton = transform.Find("StartButton").GetComponent<Button>();
        startButton.onClick.AddListener(StartButtonClick);
    }

    public void OnEnter() {
        group.DOFade(1, 0.5f);
        group.blocksRaycasts = true;
        bulidModel.enabled = true;
        showExhibitsPointScript.CloseLine("1");
        bulidModel.transform.localEulerAngles = bulidModelRot;
        // Invoke finds HideFloors by its name string, so renaming the method stops the floors from
        // being hidden without any compile error.
        Invoke("HideFloors", 0.25f);
        build.SetActive(true);
    }

    private void HideFloors() {
        modelFloor1.SetActive(false);
        modelFloor2.SetActive(false);
        modelFloor3.SetActive(false);
    }

    public void OnExit() {
        group.DOFade(0, 0.5f);
        group.blocksRaycasts = false;
        bulidModel.enabled = false;
        build.SetActive(false);
    }

    public void StartButtonClick()
    {
        OnExit();
        floorPanel.OnEnter();
        EventCenter.Broadcast(EventDefine.startAni);
        // Goes through the Android Java bridge to call unity_show_floor on UnityPlayer's current
        // activity.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("unity_show_floor");
    }
}
