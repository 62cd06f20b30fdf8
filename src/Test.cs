/*
 * When the Button on this object is clicked, gets the current Android activity through
 * UnityPlayer's static currentActivity and calls its methodFromUnityWithParas method with
 * "StartGame".
 */
using UnityEngine;
using UnityEngine.UI;
public class Test : MonoBehaviour
{
    private Button button;
    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(ButtonClick);
    }
    void ButtonClick()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
      
        jo.Call("methodFromUnityWithParas", "StartGame");
    }

}
