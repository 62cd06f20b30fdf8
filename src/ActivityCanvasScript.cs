/*
 * Drives one event marker. It caches its child UI and fills the title and name labels once. Each
 * frame it then shows the time left until the event and turns toward the point under the main
 * camera. ActivityController sets the public fields before Start reads them.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivityCanvasScript : MonoBehaviour
{
    public string targetTime, title, name, id;
    public Sprite onClickSpr, noClickSpr;

    private Image backImage;
    private Text timeText, titleText, nameText;
    private DateTime toTime;
    private Transform cameraPoint;

    private void Awake()
    {
        backImage = transform.Find("BackImage").GetComponent<Image>();
        timeText = transform.Find("BackImage/TimeText").GetComponent<Text>();
        titleText = transform.Find("BackImage/TitleText").GetComponent<Text>();
        nameText = transform.Find("BackImage/NameText").GetComponent<Text>();
        cameraPoint = Camera.main.transform.GetChild(0);

        transform.DOPunchScale(new Vector3(1.5f, 1.5f, 0), 1.5f, 1, 1);
    }

    private void Start()
    {
        // A placeholder marker (BackImage hidden) has no event time to count down to.
        if (!backImage.gameObject.activeSelf) return;
        // targetTime must hold at least two space-separated parts, and only the second, a clock
        // time, is kept: "X 14:30" becomes "14:30:00", which parses as that time today.
        string[] str = targetTime.Split(' ');
        targetTime = str[1] + ":00";
        toTime = DateTime.Parse(targetTime);

        titleText.text = title;
        nameText.text = "[ " + name + " ]";
    }

    private void Update()
    {
        if (transform.Find("BackImage").gameObject.activeSelf)
        {
            // A span of 1 h 5 min 3.25 s prints as "01:05:03.2500000", and the first eight
            // characters keep "01:05:03".
            timeText.text = (toTime - DateTime.Now).ToString().Substring(0, 8);
            transform.LookAt(cameraPoint);
        }
    }

    public void ChangeImage(bool isClick)
    {
        if (isClick)
        {
            backImage.sprite = onClickSpr;
        }
        else
        {
            backImage.sprite = noClickSpr;
        }
    }
}
