/*
 * Wires a button that leaves the floor view and returns to the start panel. It shows a check
 * panel, broadcasts BackAni, swaps the two panels and then notifies the Android host activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackStartButton : MonoBehaviour {
    Button backStartButton;
    FloorPanelScript floorPanel;
    StartPanelScript startPanel;
    GameObject checkPanel;

    void Awake() {
        checkPanel = transform.parent.Find("CheckPanel").gameObject;
        floorPanel = transform.parent.GetComponent<FloorPanelScript>();
        startPanel = transform.parent.parent.Find("StartPanel").GetComponent<StartPanelScript>();
        backStartButton = GetComponent<Button>();
        backStartButton.onClick.AddListener(Unity_BackStartButtonClick);
    }

    public void Unity_BackStartButtonClick() {
        checkPanel.SetActive(true);
        EventCenter.Broadcast(EventDefine.BackAni);
        floorPanel.OnExit();
        startPanel.OnEnter();
        // Calls the Java method unity_back_show_main on the Android activity reached through
        // UnityPlayer.currentActivity.
        AndroidJavaClass AndroidJcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = AndroidJcs.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("unity_back_show_main");
    }
}
