/*
 * Loads an image from url when the object starts and shows it as a sprite on the first Image found
 * on this object or its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WayCanvasScript : MonoBehaviour {

    public Sprite sprite0;
    private Texture2D texture0;
    public string url;
    public Image kuang;
    public Text nance;
    public Text nvce;

    private void Start() {
        StartCoroutine(DownTextureSprite(url));
    }

    IEnumerator DownTextureSprite(string url) {
        WWW www = new WWW(url);
        yield return www;
        texture0 = www.texture;
        // The pivot is the bottom-left corner.
        sprite0 = Sprite.Create(texture0, new Rect(0, 0, texture0.width, texture0.height), Vector2.zero);
        transform.GetComponentInChildren<Image>().sprite = sprite0;
    }

}
