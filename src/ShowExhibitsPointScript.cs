/*
 * Places exhibit markers on the building model's three floor containers from LitJson data and
 * manages how they look. Each marker is an instance of exhibitsPre placed under one floor's
 * Exhibits transform, with its local position, icon URLs and exhibition id copied into its
 * ExhibitsPointButtonScript. The shared GameController.instance.showExhibitsPoint flag stops
 * ShowExhibits from adding a second set until CloseExhibits clears the markers and resets it.
 * Information, ReturnFloor and ChangeButtonImage then work on the markers of one floor, chosen by
 * GameController.instance.floorNum or floor_Btn. CloseLine clears and hides six navigation trail
 * objects.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class ShowExhibitsPointScript : MonoBehaviour {

    public GameObject exhibitsPre;  //展品点预制件
    private Transform floorModel0;  //1楼建模展品
    private Transform floorModel1;  //2楼建模展品
    private Transform floorModel2;  //3楼建模展品
    /// <summary>
    /// Holds only the most recent marker made by ShowExhibits, ShowOneExhibit or
    /// ShowExhibittionNum; earlier ones are reached through the floor containers.
    /// </summary>
    private GameObject prefabs; //生成展品的预制件
    /// <summary>
    /// floor_Btn is a zero-based floor, where 0 and 1 are the first two and any other value is the
    /// third. num_Btn is a child index on that floor and must be below that floor's child count, or
    /// GetChild throws in ChangeButtonImage.
    /// </summary>
    public int floor_Btn;
    public int num_Btn;

    private F1PanelScript FPanelScript;
    private FPanelButtonScript fPanelButton;
    private GameObject selfPoint;

    public GameObject navObject0;
    public GameObject navObject1;
    public GameObject navObject2;
    public GameObject navObject3;
    public GameObject navObject4;
    public GameObject navObject5;

    private GameObject prefab;
    public GameObject f1ButtonImage;
    public GameObject f2ButtonImage;
    public GameObject f3ButtonImage;

    public Text text0;
    public Text text1;
    private int closeCount = 0;
    private int closedCount = 0;
    public Text text;

    /// <summary>
    /// Every lookup uses a fixed hierarchy path, so renaming BulidModel, the floor children,
    /// SelfPoint, Canvas or FPanel makes these Find calls return null and later calls fail.
    /// </summary>
    private void Awake() {
        floorModel0 = transform.Find("BulidModel/1/1/Exhibits");
        floorModel1 = transform.Find("BulidModel/2/2/Exhibits");
        floorModel2 = transform.Find("BulidModel/3/3/Exhibits");
        FPanelScript = GameObject.Find("Canvas").transform.Find("FPanel").GetComponent<F1PanelScript>();
        fPanelButton = GameObject.Find("Canvas").transform.Find("FPanel").GetComponent<FPanelButtonScript>();
        // The self position marker exists only under the first floor model, yet ReturnFloor,
        // Information and ExhibitInformation show or hide it for every floor.
        selfPoint = transform.Find("BulidModel/1/1/SelfPoint").gameObject;
    }

    /// <summary>
    /// 展品点带背景
    /// </summary>
    /// <param name="data"></param>
    public void ShowExhibits(JsonData data) {
        // Once a set of markers is shown, further calls do nothing until CloseExhibits resets the
        // flag.
        if (GameController.instance.showExhibitsPoint) {
            return;
        }
        // data[1] is the second entry of the JSON object, read as the list of exhibitions; "floor"
        // is a sibling entry, so every marker in one call goes to the same floor.
        for (int i = 0; i < data[1].Count; i++) {
            // Floors "1" and "2" pick the first two containers; any other value, "3" included,
            // falls through to the third.
            if (data["floor"].ToString() == "1") {
                prefabs = Instantiate(exhibitsPre, floorModel0);
            } else if (data["floor"].ToString() == "2") {
                prefabs = Instantiate(exhibitsPre, floorModel1);
            } else {
                prefabs = Instantiate(exhibitsPre, floorModel2);
            }

            // The coordinates are local to the floor container, read with a dot as the decimal
            // point whatever the device's locale.
            prefabs.transform.localPosition = new Vector3(float.Parse(data[1][i]["m_x"].ToString(), CultureInfo.InvariantCulture),
                                                         float.Parse(data[1][i]["m_y"].ToString(), CultureInfo.InvariantCulture),
                                                           float.Parse(data[1][i]["m_z"].ToString(), CultureInfo.InvariantCulture));
            // The count badge stays hidden on plain markers; ShowExhibittionNum turns it on
            // instead.
            prefabs.transform.Find("Image").gameObject.SetActive(false);
            prefabs.GetComponent<ExhibitsPointButtonScript>().url0 = data[1][i]["icon_unselect"].ToString();
            prefabs.GetComponent<ExhibitsPointButtonScript>().url1 = data[1][i]["icon_selected"].ToString();
            // exhibition_id must be an integer string or int.Parse throws. That leaves the markers
            // made so far in place and the flag still false, because the flag is only set after
            // the loop.
            prefabs.GetComponent<ExhibitsPointButtonScript>().exhibitionId = int.Parse(data[1][i]["exhibition_id"].ToString());
            prefabs.GetComponent<ExhibitsPointButtonScript>().isButton = true;
        }
        GameController.instance.showExhibitsPoint = true;
    }

    /// <summary>
    /// Adds a single marker without clearing the floor first, wired to DetailButtonClickOnce rather
    /// than the default click handler.
    /// </summary>
    public void ShowOneExhibit(JsonData data) {
        if (data["floor"].ToString() == "1") {
            prefabs = Instantiate(exhibitsPre, floorModel0);
        } else if (data["floor"].ToString() == "2") {
            prefabs = Instantiate(exhibitsPre, floorModel1);
        } else {
            prefabs = Instantiate(exhibitsPre, floorModel2);
        }
        prefabs.transform.localPosition = new Vector3(float.Parse(data["m_x"].ToString(), CultureInfo.InvariantCulture),
                                                     float.Parse(data["m_y"].ToString(), CultureInfo.InvariantCulture),
                                                       float.Parse(data["m_z"].ToString(), CultureInfo.InvariantCulture));
        prefabs.transform.Find("Image").gameObject.SetActive(false);
        // The selected icon URL goes into url0, the slot ShowExhibits fills with the unselected
        // one; no exhibition id is set here.
        prefabs.GetComponent<ExhibitsPointButtonScript>().url0 = data["icon_selected"].ToString();
        prefabs.GetComponent<ExhibitsPointButtonScript>().isButton = true;
        // The prefab's default listeners are removed first so a click runs only
        // DetailButtonClickOnce.
        prefabs.GetComponent<ExhibitsPointButtonScript>().button.onClick.RemoveAllListeners();
        prefabs.GetComponent<ExhibitsPointButtonScript>().button.onClick.AddListener(prefabs.GetComponent<ExhibitsPointButtonScript>().DetailButtonClickOnce);
        prefabs.transform.Find("Button").GetComponent<Image>().raycastTarget = true;
        // The badge Image stays active but fully transparent (alpha 0), unlike ShowExhibits, which
        // deactivates it.
        prefabs.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);

    }

    /// <summary>
    /// 展品点带数量背景
    /// </summary>
    /// <param name="data"></param>
    public void ShowExhibittionNum(JsonData data) {
        // There is no showExhibitsPoint check here, so repeated calls stack markers, though the
        // flag is still set afterwards to block ShowExhibits.
        for (int i = 0; i < data[1].Count; i++) {
            if (data["floor"].ToString() == "1") {
                prefabs = Instantiate(exhibitsPre, floorModel0);
            } else if (data["floor"].ToString() == "2") {
                prefabs = Instantiate(exhibitsPre, floorModel1);
            } else {
                prefabs = Instantiate(exhibitsPre, floorModel2);
            }

            prefabs.transform.localPosition = new Vector3(float.Parse(data[1][i]["m_x"].ToString(), CultureInfo.InvariantCulture),
                                                         float.Parse(data[1][i]["m_y"].ToString(), CultureInfo.InvariantCulture),
                                                          float.Parse(data[1][i]["m_z"].ToString(), CultureInfo.InvariantCulture));
            prefabs.transform.Find("Image").gameObject.SetActive(true);
            // The badge shows exhibt_num copied as text, spelled as the data spells it.
            prefabs.transform.Find("Image/Text").GetComponent<Text>().text = data[1][i]["exhibt_num"].ToString();
            prefabs.GetComponent<ExhibitsPointButtonScript>().url0 = data[1][i]["icon_unselect"].ToString();
            prefabs.GetComponent<ExhibitsPointButtonScript>().url1 = data[1][i]["icon_selected"].ToString();
            prefabs.GetComponent<ExhibitsPointButtonScript>().exhibitionId = int.Parse(data[1][i]["exhibition_id"].ToString());
        }
        GameController.instance.showExhibitsPoint = true;
    }

    /// <summary>
    /// 恢复3d布景 关闭展品
    /// </summary>
    public void CloseExhibits() {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while each loop
        // runs and every child is removed. The markers still count as children until then.
        if (floorModel0.childCount != 0) {
            for (int i = 0; i < floorModel0.childCount; ++i) {
                Destroy(floorModel0.GetChild(i).gameObject);
            }
        }

        if (floorModel1.childCount != 0) {
            for (int i = 0; i < floorModel1.childCount; ++i) {
                Destroy(floorModel1.GetChild(i).gameObject);
            }
        }

        if (floorModel2.childCount != 0) {
            for (int i = 0; i < floorModel2.childCount; ++i) {
                Destroy(floorModel2.GetChild(i).gameObject);
            }
        }
        GameController.instance.showExhibitsPoint = false;
    }

    /// <summary>
    /// 恢复按钮图片
    /// </summary>
    public void ChangeButtonImage() {
        if (floor_Btn == 0) {
            floorModel0.GetChild(num_Btn).GetComponent<ExhibitsPointButtonScript>().ReturnImage();
        } else if (floor_Btn == 1) {
            floorModel1.GetChild(num_Btn).GetComponent<ExhibitsPointButtonScript>().ReturnImage();
        } else {
            floorModel2.GetChild(num_Btn).GetComponent<ExhibitsPointButtonScript>().ReturnImage();
        }
    }

    /// <summary>
    /// 传过来展馆ID 找到相对应的展馆
    /// </summary>
    /// <param name="id"></param>
    public void ExhibitionInformation(string id) {
        // floorNum is zero-based: 0 is the first floor, 1 the second, and any other value the
        // third. id must be an integer string or int.Parse throws before any marker changes.
        if (GameController.instance.floorNum == 0) {
            Information(floorModel0, int.Parse(id));
        } else if (GameController.instance.floorNum == 1) {
            Information(floorModel1, int.Parse(id));
        } else {
            Information(floorModel2, int.Parse(id));
        }
        FPanelScript.CloseBackButton();
    }

    /// <summary>
    /// Fades every marker whose exhibitionId differs from id to transparent over 0.5 s and stops it
    /// taking clicks. A matching marker gets its sprite1 and grows to 1.2 scale over Time.deltaTime
    /// × 25 seconds, about 0.42 s at 60 fps. If several markers share the id, all of them are
    /// highlighted.
    /// </summary>
    private void Information(Transform floorModel, int id) {
        for (int i = 0; i < floorModel.childCount; ++i) {
            if (floorModel.GetChild(i).GetComponent<ExhibitsPointButtonScript>().exhibitionId != id) {
                floorModel.GetChild(i).Find("Button").GetComponent<Image>().DOFade(0, 0.5f);
                floorModel.GetChild(i).Find("Button").GetComponent<Image>().raycastTarget = false;
            } else {
                floorModel.GetChild(i).Find("Button").GetComponent<Image>().sprite = floorModel.GetChild(i).GetComponent<ExhibitsPointButtonScript>().sprite1;
                floorModel.GetChild(i).Find("Button").GetComponent<Button>().GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1), Time.deltaTime * 25);
            }
        }
        selfPoint.SetActive(false);
    }

    /// <summary>
    /// 显示楼层按钮
    /// </summary>
    public void ReturnFloor() {
        // Hides the three floor button images that ExhibitInformation shows, then clears only the
        // current floor's markers and brings back the back button and the self marker.
        f1ButtonImage.SetActive(false);
        f2ButtonImage.SetActive(false);
        f3ButtonImage.SetActive(false);
        if (GameController.instance.floorNum == 0) {
            for (int i = 0; i < floorModel0.childCount; ++i) {
                Destroy(floorModel0.GetChild(i).gameObject);
            }
        } else if (GameController.instance.floorNum == 1) {
            for (int i = 0; i < floorModel1.childCount; ++i) {
                Destroy(floorModel1.GetChild(i).gameObject);
            }
        } else {
            for (int i = 0; i < floorModel2.childCount; ++i) {
                Destroy(floorModel2.GetChild(i).gameObject);
            }
        }
        FPanelScript.ShowBackButton();
        selfPoint.SetActive(true);
    }

    /// <summary>
    /// Shows a single exhibit from a JSON string and switches floor first when needed. For floor
    /// "3" while floorNum is 0, 3 differs from 0 + 1, so floorNum becomes 2 before
    /// fPanelButton.MoveCamera is called.
    /// </summary>
    public void ExhibitInformation(string jsonInfo) {
        f1ButtonImage.SetActive(true);
        f2ButtonImage.SetActive(true);
        f3ButtonImage.SetActive(true);
        JsonData data = JsonMapper.ToObject(jsonInfo);
        if (int.Parse(data["floor"].ToString()) != GameController.instance.floorNum + 1) {
            GameController.instance.floorNum = int.Parse(data["floor"].ToString()) - 1;
            fPanelButton.MoveCamera();
        }
        if (data["floor"].ToString() == "1") {
            // The old markers are only destroyed at frame end, so the new marker sits after them
            // in child order for the rest of this frame.
            DestroyExhibits(floorModel0);
            prefab = Instantiate(exhibitsPre, floorModel0);
            FPanelScript.ShowButtonImage(0);
            // floorModel0.parent.parent is the floor object directly under BulidModel
            // (BulidModel/1), whose ModelController is switched on here.
            floorModel0.parent.parent.GetComponent<ModelController>().enabled = true;
        } else if (data["floor"].ToString() == "2") {
            DestroyExhibits(floorModel1);
            prefab = Instantiate(exhibitsPre, floorModel1);
            FPanelScript.ShowButtonImage(1);
            floorModel1.parent.parent.GetComponent<ModelController>().enabled = true;
        } else {
            DestroyExhibits(floorModel2);
            prefab = Instantiate(exhibitsPre, floorModel2);
            FPanelScript.ShowButtonImage(2);
            floorModel2.parent.parent.GetComponent<ModelController>().enabled = true;
        }
        prefab.transform.localPosition = new Vector3(float.Parse(data["m_x"].ToString(), CultureInfo.InvariantCulture),
                                                      float.Parse(data["m_y"].ToString(), CultureInfo.InvariantCulture),
                                                      float.Parse(data["m_z"].ToString(), CultureInfo.InvariantCulture));
        prefab.GetComponent<ExhibitsPointButtonScript>().url0 = data["icon_selected"].ToString();
        prefab.GetComponent<ExhibitsPointButtonScript>().isButton = true;
        prefab.GetComponent<ExhibitsPointButtonScript>().button.onClick.RemoveAllListeners();
        // Set up as in ShowOneExhibit, except that a click runs DetailButtonClick rather than
        // DetailButtonClickOnce.
        prefab.GetComponent<ExhibitsPointButtonScript>().button.onClick.AddListener(prefab.GetComponent<ExhibitsPointButtonScript>().DetailButtonClick);
        prefab.transform.Find("Button").GetComponent<Image>().raycastTarget = true;
        prefab.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        FPanelScript.CloseBackButton();
        selfPoint.SetActive(false);
    }

    /// <summary>
    /// Uses the same deferred-Destroy loop as CloseExhibits, for one container only, and leaves
    /// showExhibitsPoint unchanged.
    /// </summary>
    private void DestroyExhibits(Transform exhibits) {
        for (int i = 0; i < exhibits.childCount; ++i) {
            Destroy(exhibits.GetChild(i).gameObject);
        }
    }

    //测试展馆路径
    public void CloseLine(string floor) {
        // closeCount and closedCount only count calls; closeCount is shown in text0, and the floor
        // argument is never read.
        closeCount++;
        text0.text = closeCount.ToString();

        // Each trail is cleared before its object is hidden, so the old path points are gone when
        // the object is next shown.
        navObject0.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();
        navObject1.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();
        navObject2.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();
        navObject3.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();
        navObject4.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();
        navObject5.transform.Find("DrawPoint").GetComponent<TrailRenderer>().Clear();

        navObject0.SetActive(false);
        navObject1.SetActive(false);
        navObject2.SetActive(false);
        navObject3.SetActive(false);
        navObject4.SetActive(false);
        navObject5.SetActive(false);
        closedCount++;
        text1.text = "close";
    }
}
