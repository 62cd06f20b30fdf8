/*
 * Handles floor switching for the building model, driven by JSON strings from the host app and by
 * a back button. Each entry point parses a 1-based "floor" field and closes open exhibit or
 * activity markers. It then rotates and shrinks the current floor's model, enables the new floor's
 * ModelController, stores the 0-based index in GameController.instance.floorNum and tweens the
 * camera to that floor. Update re-arms isClick one second after it is cleared.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class FPanelButtonScript : MonoBehaviour
{
    Transform cameraTrans;

    /// <summary>
    /// Counts seconds only while isClick is false; Update resets it to zero when it reaches one
    /// second.
    /// </summary>
    float timer;
    /// <summary>
    /// Starts false, so FloorButtonClick does nothing during the first second after startup and for
    /// about a second after ShowExhibitionNum or ShowActivie clear it.
    /// </summary>
    bool isClick;
    /// <summary>
    /// Indexed by the 0-based floor number, so it needs an entry for every index that floorNum or a
    /// JSON floor minus one can reach.
    /// </summary>
    public ModelController[] modelController;
    ModelManager modelManager;
    ShowExhibitsPointScript showExhibits;
    ActivityController activityController;
    Button backButton;
    F1PanelScript F1Panel;
    FloorPanelScript floorPanel;
    GameObject selfPoint;

    /// <summary>
    /// All references are found by fixed scene names and paths, so a renamed or moved object makes
    /// these lookups throw here.
    /// </summary>
    private void Awake()
    {
        cameraTrans = Camera.main.transform;

        modelManager = GameObject.Find("Model").GetComponent<ModelManager>();
        showExhibits = GameObject.Find("Model").transform.Find("ModelController").GetComponent<ShowExhibitsPointScript>();
        activityController = GameObject.Find("Model").transform.Find("ModelController").GetComponent<ActivityController>();
        F1Panel = GetComponent<F1PanelScript>();
        floorPanel = transform.parent.Find("FloorPanel").GetComponent<FloorPanelScript>();

        selfPoint = GameObject.Find("Model").transform.Find("ModelController/BulidModel/1/1/SelfPoint").gameObject;
        backButton = transform.Find("BackButton").GetComponent<Button>();
        backButton.onClick.AddListener(BackButtonClick);
    }
    public void FloorButtonClick(string jsonInfo)
    {

        JsonData data = JsonMapper.ToObject(jsonInfo);

        // The field is read as text and parsed, so a non-numeric value throws before any marker is
        // closed.
        int floor = int.Parse(data["floor"].ToString());

        showExhibits.CloseExhibits();
        activityController.CloseActivity();
        // A floor of -1 only clears markers and leaves the model and camera where they are.
        if (floor == -1)
        {
            return;
        }
        if (!isClick)
        {
            return;
        }
        // The outgoing floor is rotated, disabled and shrunk before floorNum is overwritten,
        // because all three read the old index.
        modelManager.FloorChangeRotate(GameController.instance.floorNum);
        modelController[GameController.instance.floorNum].enabled = false;
        modelController[GameController.instance.floorNum].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);

        // Example: JSON floor 3 enables modelController[2], sets floorNum to 2 and MoveCamera
        // targets y 27.
        modelController[floor - 1].enabled = true;
        GameController.instance.floorNum = floor - 1;
        MoveCamera();
        showExhibits.ShowExhibits(data);
    }

    public void ShowExhibitionNum(string jsonInfo)
    {
        JsonData data = JsonMapper.ToObject(jsonInfo);
        int floor = int.Parse(data["floor"].ToString());

        showExhibits.CloseExhibits();

        if (floor == -1)
        {
            return;
        }
        modelManager.FloorChangeRotate(GameController.instance.floorNum);
        modelController[GameController.instance.floorNum].enabled = false;
        modelController[GameController.instance.floorNum].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);

        modelController[floor - 1].enabled = true;
        GameController.instance.floorNum = floor - 1;
        MoveCamera();
        // Clearing isClick makes FloorButtonClick ignore clicks until Update re-arms it about one
        // second later.
        isClick = false;
        showExhibits.ShowExhibittionNum(data);
    }

    public void ShowActivie(string jsonInfo)
    {
        JsonData data = JsonMapper.ToObject(jsonInfo);

        // The 1 is subtracted here, so a JSON floor of 0 reaches the -1 branch and shows the
        // empty-activity image.
        int floor = int.Parse(data["floor"].ToString()) - 1;
        activityController.CloseActivity();
        showExhibits.CloseExhibits();
        if (floor == -1)
        {
            activityController.ShowActivityNullImage();
            return;
        }
        modelManager.FloorChangeRotate(GameController.instance.floorNum);
        modelController[GameController.instance.floorNum].enabled = false;
        modelController[GameController.instance.floorNum].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);

        modelController[floor].enabled = true;
        GameController.instance.floorNum = floor;
        MoveCamera();
        isClick = false;
        activityController.ShowActivityPre(data);

    }

    /// <summary>
    /// The tween lasts twenty times the current frame time, about 0.33 s at 60 fps; floor indices
    /// other than 0 to 2 leave the camera still.
    /// </summary>
    public void MoveCamera()
    {
        switch (GameController.instance.floorNum)
        {
            case 0:
                cameraTrans.DOMove(new Vector3(0, -23, -10), Time.deltaTime * 20).SetEase(Ease.OutQuint);
                break;
            case 1:
                cameraTrans.DOMove(new Vector3(0, 2f, -10), Time.deltaTime * 20).SetEase(Ease.OutQuint);
                break;
            case 2:
                cameraTrans.DOMove(new Vector3(0, 27f, -10), Time.deltaTime * 20).SetEase(Ease.OutQuint);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same floor heights as MoveCamera but with zero duration, so the camera jumps at
    /// once.
    /// </summary>
    public void SnapCamera()
    {
        switch (GameController.instance.floorNum)
        {
            case 0:
                cameraTrans.DOMove(new Vector3(0, -23, -10), 0).SetEase(Ease.OutQuint);
                break;
            case 1:
                cameraTrans.DOMove(new Vector3(0, 2f, -10), 0).SetEase(Ease.OutQuint);
                break;
            case 2:
                cameraTrans.DOMove(new Vector3(0, 27f, -10), 0).SetEase(Ease.OutQuint);
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        if (!isClick)
        {
            timer += Time.deltaTime;
        }
        if (timer >= 1)
        {
            isClick = true;
            timer = 0;
        }
        // F5 feeds a fixed sample payload for floor 2 through FloorButtonClick, which still obeys
        // the isClick gate.
        if (Input.GetKeyDown(KeyCode.F5))
        {
            FloorButtonClick("{\"floor\":2,\"list1\":[{\"exhibition_address\":\"测试用展厅004的地址\",\"exhibition_id\":16,\"exhibition_img\":\"https://media.example/uploadfiles/exhibt/20190419/201904191617449626.png\",\"exhibition_name\":\"测试展厅004\",\"floor_id\":1,\"icon_selected\":\"https://media.example/uploadfiles/resource/20190419/201904191618296567.png\",\"icon_unselect\":\"https://media.example/uploadfiles/resource/20190419/201904191618209547.png\",\"m_x\":\"33\",\"m_y\":\"444\",\"m_z\":\"555\",\"map_id\":1}]}");
        }
    }

    public void BackButtonClick()
    {
        // Rotates the model of the floor being left, then hands control back to the floor overview
        // panel and moves the camera to y 1.
        modelManager.FloorChangeRotate(GameController.instance.floorNum);
        EventCenter.Broadcast(EventDefine.F1BackAni);
        activityController.CloseActivity();
        F1Panel.OnExit();
        floorPanel.OnEnter();
        cameraTrans.DOMove(new Vector3(0, 1, -10), Time.deltaTime * 20).SetEase(Ease.OutQuint);
        selfPoint.SetActive(false);
        // Hides the self-position marker and records that state in GameController.
        GameController.instance.selfPointSate = false;
        showExhibits.CloseExhibits();
        // Calls the method unity_back_show_floor on the current Android activity through the
        // UnityPlayer class so the host app shows its floor view.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("unity_back_show_floor");
    }

}
