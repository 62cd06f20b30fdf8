/*
 * Places event markers inside the building model, with one container per floor, and always works
 * on the container chosen by GameController.instance.floorNum: 0 and 1 map to the first two, and
 * any other value maps to the third. Markers come from the activityPre prefab and are either
 * filled from JSON event data or shown as an empty placeholder. Clicking an event raises its
 * marker above the others and swaps its sprite, and closing destroys every marker on the current
 * floor.
 */
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;

public class ActivityController : MonoBehaviour
{
    /// <summary>
    /// Holds the per-floor marker containers found in Awake, plus the most recently created marker.
    /// </summary>
    private Transform activity0, activity1, activity2, prefabs;
    public Transform activityPre;

    #region init

    private void Awake()
    {
        activity0 = transform.Find("BulidModel/1/1/Activity");
        activity1 = transform.Find("BulidModel/2/2/Activity");
        activity2 = transform.Find("BulidModel/3/3/Activity");
    }

    #endregion

    #region API

    /// <summary>
    /// data[1] must be an array of events; each one creates one marker under the current floor's
    /// container.
    /// </summary>
    public void ShowActivityPre(JsonData data)
    {
        for (int i = 0; i < data[1].Count; i++)
        {
            if (GameController.instance.floorNum == 0)
            {
                prefabs = Instantiate(activityPre, activity0);
            }
            else if (GameController.instance.floorNum == 1)
            {
                prefabs = Instantiate(activityPre, activity1);
            }
            else
            {
                prefabs = Instantiate(activityPre, activity2);
            }

            // Each coordinate goes through int.Parse, so the JSON values must be whole numbers as
            // text; a value such as 2.5 throws a FormatException and stops the loop with the
            // earlier markers already placed.
            prefabs.localPosition = new Vector3(int.Parse(data[1][i]["active_m_x"].ToString()),
                int.Parse(data[1][i]["active_m_y"].ToString()), int.Parse(data[1][i]["active_m_z"].ToString()));
            // The fields are assigned after Instantiate; the marker's ActivityCanvasScript reads them in
            // its Start, before its first Update.
            prefabs.GetComponent<ActivityCanvasScript>().targetTime = data[1][i]["active_date"].ToString();
            prefabs.GetComponent<ActivityCanvasScript>().title = data[1][i]["cate_name"].ToString();
            prefabs.GetComponent<ActivityCanvasScript>().name = data[1][i]["active_name"].ToString();
            prefabs.GetComponent<ActivityCanvasScript>().id = data[1][i]["active_id"].ToString();
        }
    }

    /// <summary>
    /// NullImage 代替 Image
    /// </summary>
    public void ShowActivityNullImage()
    {
        if (GameController.instance.floorNum == 0)
        {
            prefabs = Instantiate(activityPre, activity0);
        }
        else if (GameController.instance.floorNum == 1)
        {
            prefabs = Instantiate(activityPre, activity1);
        }
        else
        {
            prefabs = Instantiate(activityPre, activity2);
        }

        // Instantiate has already run the marker's Awake, but its Start comes later. Hiding
        // BackImage here makes that Start return early and its Update skip the countdown.
        prefabs.transform.Find("BackImage").gameObject.SetActive(false);
        prefabs.transform.Find("NullImage").gameObject.SetActive(true);
    }

    public void CloseActivity()
    {
        if (GameController.instance.floorNum == 0)
        {
            // Destroy only takes effect after the current frame's update, so childCount stays
            // fixed and indexing by i reaches every child.
            for (int i = 0; i < activity0.childCount; i++)
            {
                Destroy(activity0.GetChild(i).gameObject);
            }
        }
        else if (GameController.instance.floorNum == 1)
        {
            for (int i = 0; i < activity1.childCount; i++)
            {
                Destroy(activity1.GetChild(i).gameObject);
            }
        }
        else
        {
            for (int i = 0; i < activity2.childCount; i++)
            {
                Destroy(activity2.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 改变prefab的图片，控制哪一个prefab显示层级最高
    /// </summary>
    public void ActivityClick(string id)
    {
        if (GameController.instance.floorNum == 0)
        {
            ChangeOrderImage(activity0, id);
        }
        else if (GameController.instance.floorNum == 1)
        {
            ChangeOrderImage(activity1, id);
        }
        else
        {
            ChangeOrderImage(activity2, id);
        }
    }

    private void ChangeOrderImage(Transform activity, string id)
    {
        // Every child must carry a Canvas and an ActivityCanvasScript. Matching ids get
        // sortingOrder 1 and the clicked sprite, and all others get 0 and the unclicked sprite.
        // With unique ids at most one marker stays highlighted, and with no match none is.
        for (int i = 0; i < activity.childCount; i++)
        {
            if (activity.GetChild(i).GetComponent<ActivityCanvasScript>().id == id)
            {
                activity.GetChild(i).GetComponent<Canvas>().sortingOrder = 1;
                activity.GetChild(i).GetComponent<ActivityCanvasScript>().ChangeImage(true);
            }
            else
            {
                activity.GetChild(i).GetComponent<Canvas>().sortingOrder = 0;
                activity.GetChild(i).GetComponent<ActivityCanvasScript>().ChangeImage(false);
            }
        }
    }

    #endregion
}
