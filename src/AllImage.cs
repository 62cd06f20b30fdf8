/*
 * Loads the floor images for three floors (F0, F1, F2) from the streaming assets folder when the
 * object wakes, and turns each one into a sprite. For each floor, the count comes from the floor's
 * Big folder. That one count then sizes both the Small and the Big arrays, and files are read by
 * index as 0.png up to count-1. All loading goes through a LoadImage component on the same
 * GameObject, so it must be present. The arrays are only filled during Awake, so other scripts
 * should read them from Start or later.
 */
using UnityEngine;

public class AllImage : MonoBehaviour {
    //Floor0
    public Texture2D[] floor0SmallTex;
    public Sprite[] floor0SmallSpr;
    public Texture2D[] floor0BigTex;
    public Sprite[] floor0BigSpr;
    //Floor1
    public Texture2D[] floor1SmallTex;
    public Sprite[] floor1SmallSpr;
    public Texture2D[] floor1BigTex;
    public Sprite[] floor1bigSpr;
    //Floor2
    public Texture2D[] floor2SmallTex;
    public Sprite[] floor2SmallSpr;
    public Texture2D[] floor2BigTex;
    public Sprite[] floor2bigSpr;

    /// <summary>
    /// Each count sets the length of that floor's four arrays; a count of 0 leaves them empty.
    /// </summary>
    public int floor0Num;
    public int floor1Num;
    public int floor2Num;

    void Awake() {
        // The counts are read first because every array below is sized from them.
        floor0Num = this.GetComponent<LoadImage>().Num(Application.streamingAssetsPath + "/Image/F0/Big");
        floor1Num = this.GetComponent<LoadImage>().Num(Application.streamingAssetsPath + "/Image/F1/Big");
        floor2Num = this.GetComponent<LoadImage>().Num(Application.streamingAssetsPath + "/Image/F2/Big");

        // The Small arrays use the Big folder's count, so Small must hold the same indexes. For
        // example, a count of 3 loads Small/0.png through Small/2.png.
        floor0SmallTex = new Texture2D[floor0Num];
        floor0SmallSpr = new Sprite[floor0Num];
        for (int i = 0; i < floor0Num; i++) {
            // The file name is just the loop index plus ".png", so the images must be numbered
            // from 0 with no gaps.
            floor0SmallTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F0/Small/" + i + ".png");
            // The rect covers the whole texture, and a pivot of (0,0) puts the sprite's origin at
            // its bottom-left corner.
            floor0SmallSpr[i] = Sprite.Create(floor0SmallTex[i], new Rect(0, 0, floor0SmallTex[i].width, floor0SmallTex[i].height), new Vector2(0, 0));
        }
        floor0BigTex = new Texture2D[floor0Num];
        floor0BigSpr = new Sprite[floor0Num];
        for (int i = 0; i < floor0Num; i++) {
            floor0BigTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F0/Big/" + i + ".png");
            floor0BigSpr[i] = Sprite.Create(floor0BigTex[i], new Rect(0, 0, floor0BigTex[i].width, floor0BigTex[i].height), new Vector2(0, 0));
        }

        // Floor 1 repeats the same two passes as floor 0, storing into its own arrays.
        floor1SmallTex = new Texture2D[floor1Num];
        floor1SmallSpr = new Sprite[floor1Num];
        for (int i = 0; i < floor1Num; i++) {
            floor1SmallTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F1/Small/" + i + ".png");
            floor1SmallSpr[i] = Sprite.Create(floor1SmallTex[i], new Rect(0, 0, floor1SmallTex[i].width, floor1SmallTex[i].height), new Vector2(0, 0));
        }
        floor1BigTex = new Texture2D[floor1Num];
        floor1bigSpr = new Sprite[floor1Num];
        for (int i = 0; i < floor1Num; i++) {
            floor1BigTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F1/Big/" + i + ".png");
            floor1bigSpr[i] = Sprite.Create(floor1BigTex[i], new Rect(0, 0, floor1BigTex[i].width, floor1BigTex[i].height), new Vector2(0, 0));
        }

        // Floor 2 repeats the same two passes, using the F2 folders.
        floor2SmallTex = new Texture2D[floor2Num];
        floor2SmallSpr = new Sprite[floor2Num];
        for (int i = 0; i < floor2Num; i++) {
            floor2SmallTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F2/Small/" + i + ".png");
            floor2SmallSpr[i] = Sprite.Create(floor2SmallTex[i], new Rect(0, 0, floor2SmallTex[i].width, floor2SmallTex[i].height), new Vector2(0, 0));
        }
        floor2BigTex = new Texture2D[floor2Num];
        floor2bigSpr = new Sprite[floor2Num];
        for (int i = 0; i < floor2Num; i++) {
            floor2BigTex[i] = this.GetComponent<LoadImage>().loadOne(Application.streamingAssetsPath + "/Image/F2/Big/" + i + ".png");
            floor2bigSpr[i] = Sprite.Create(floor2BigTex[i], new Rect(0, 0, floor2BigTex[i].width, floor2BigTex[i].height), new Vector2(0, 0));
        }
    }

}
