/*
 * Drives one exhibit marker. On Start it downloads two images from url0 and url1: the first
 * becomes the normal look, the second the selected look. A click swaps in the selected sprite,
 * scales the marker up and sends exhibitionId to the Android activity. ChangeImage and ReturnImage
 * let other code switch between the two states. The detail-click methods act only while
 * GameController.instance.isCanClick is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using DG.Tweening;

public class ExhibitsPointButtonScript : MonoBehaviour {
    public Button button;
    Texture2D texture0;
    Texture2D texture1;
    public Sprite sprite0;
    public Sprite sprite1;
    /// <summary>
    /// The URLs must be set before Start runs, since that is where the downloads begin.
    /// </summary>
    public string url0;
    public string url1;
    public int exhibitionId;
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    /// <summary>
    /// While false, clicks on the marker do nothing.
    /// </summary>
    public bool isButton = true;

    void Awake() {
        button = transform.Find("Button").GetComponent<Button>();
        button.onClick.AddListener(ButtonClick);
    }

    void Start() {
        // The two downloads run as separate coroutines, and only the first one sets the Image
        // sprite.
        StartCoroutine(DownTextureSprite0(url0));
        StartCoroutine(DownTextureSprite1(url1));
    }

    IEnumerator DownTextureSprite0(string url) {
        WWW www = new WWW(url);
        yield return www;
        texture0 = www.texture;
        sprite0 = Sprite.Create(texture0, new Rect(0, 0, texture0.width, texture0.height), Vector2.zero);
        button.GetComponent<Image>().sprite = sprite0;
    }
    IEnumerator DownTextureSprite1(string url) {
        WWW www = new WWW(url);
        yield return www;
        texture1 = www.texture;
        sprite1 = Sprite.Create(texture1, new Rect(0, 0, texture1.width, texture1.height), Vector2.zero);
    }
    void ButtonClick() {
        if (!isButton) {
            return;
        }
        button.GetComponent<Image>().sprite = sprite1;
        // The tween lasts thirty frames' worth of time, about 0.5 s at 60 fps.
        button.GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1f), Time.deltaTime * 30);
        AndroidJavaClass AndroidJcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = AndroidJcs.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes exhibitionId to the Java method unity_exhibition_mark_click.
        jo.Call("unity_exhibition_mark_click", exhibitionId);
    }
    public void ChangeImage() {
        button.GetComponent<Image>().sprite = sprite1;
        button.GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1f), Time.deltaTime * 25);
    }
    public void ReturnImage() {
        button.GetComponent<Image>().sprite = sprite0;
        // This scales back to the marker's resting size of (0.007, 0.01, 1).
        button.GetComponent<RectTransform>().DOScale(new Vector3(0.007f, 0.01f, 1.0f), Time.deltaTime * 25);
    }
    public void DetailButtonClick() {
        if (GameController.instance.isCanClick) {
            AndroidJavaClass AndroidJcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = AndroidJcs.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("unity_exhibition_detail_mark_click");
        }
    }
    public void DetailButtonClickOnce() {
        if (GameController.instance.isCanClick) {
            AndroidJavaClass AndroidJcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = AndroidJcs.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("unity_exhibition_detail_mark_click");
            // This variant removes the marker after the call, so it fires once per marker.
            Destroy(this.gameObject);
        }
    }
}
