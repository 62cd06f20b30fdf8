/*
 * Fades the line panel out and the send button in when a route is chosen, and fades the line panel
 * back when the route panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloorPanelWayScript : MonoBehaviour
{
    private CanvasGroup linePanelGroup;
    private Image sendButtonImage;

    void Awake()
    {
        linePanelGroup = transform.Find("LinePanel").GetComponent<CanvasGroup>();
        sendButtonImage = transform.Find("SendButton").GetComponent<Image>();
    }

    //线路选择
    public void LineButtonClick()
    {
        linePanelGroup.DOFade(0f, 0.5f);
        sendButtonImage.DOFade(1f, 0.5f);
        // Makes the send button clickable again after the floor panel's entry step made it
        // transparent and unclickable.
        sendButtonImage.raycastTarget = true;
    }

    //关闭路线面板
    public void CloseLine()
    {
        linePanelGroup.DOFade(1f, 0.5f);
    }
}
