/*
 * Controls a floor panel. It fades in and out over 0.5 s through its CanvasGroup and turns raycast
 * blocking on or off to match. OnEnter hides three floor button images, enables the
 * ModelController picked by GameController.instance.floorNum, and shows the back button one second
 * later. OnExit disables every model controller, resets each one's scale and its first child's
 * rotation, and hides the back button. ShowButtonImage highlights one of three buttons by tinting
 * the others grey.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class F1PanelScript : MonoBehaviour {
    CanvasGroup group;
    public ModelController[] modelController;
    /// <summary>
    /// ShowButtonImage indexes entries 0 to 2, so this array needs at least three entries.
    /// </summary>
    public Image[] buttonImage;
    Image backButtonImage;
    GameObject f1ButtonImage;
    GameObject f2ButtonImage;
    GameObject f3ButtonImage;
    GameObject backButton;
    void Awake() {

        group = GetComponent<CanvasGroup>();
        // backButtonImage and backButton both point at the BackButton child. One is used for its
        // CanvasGroup fade, the other for its active state.
        backButtonImage = transform.Find("BackButton").GetComponent<Image>();
        f1ButtonImage = transform.Find("F1ButtonImage").gameObject;
        f2ButtonImage = transform.Find("F2ButtonImage").gameObject;
        f3ButtonImage = transform.Find("F3ButtonImage").gameObject;
        backButton = transform.Find("BackButton").gameObject;
    }

    public void OnEnter() {
        f1ButtonImage.SetActive(false);
        f2ButtonImage.SetActive(false);
        f3ButtonImage.SetActive(false);
        group.DOFade(1, 0.5f);
        group.blocksRaycasts = true;
        // floorNum must be a valid index into modelController.
        modelController[GameController.instance.floorNum].enabled = true;
        // The back button is activated one second after the fade begins.
        Invoke("ChangeBackButton",1);

    }
    public void OnExit() {
        group.DOFade(0, 0.5f);
        group.blocksRaycasts = false;
        for (int i = 0; i < modelController.Length; i++) {
            modelController[i].enabled = false;
            // This resets the model to its base scale and the first child to zero rotation, so the
            // next entry starts from the same pose.
            modelController[i].transform.localScale = new Vector3(0.0007f, 0.0007f, 0.0007f);
            modelController[i].transform.GetChild(0).localEulerAngles = Vector3.zero;
        }
        backButton.SetActive(false);
    }
    public void ShowButtonImage(int n) {
        // The chosen button gets full white and the others 70% grey. Any n other than 0 or 1
        // highlights the third button.
        if (n == 0) {
            buttonImage[0].color = new Color(1, 1, 1, 1);
            buttonImage[1].color = new Color(0.7f, 0.7f, 0.7f, 1);
            buttonImage[2].color = new Color(0.7f, 0.7f, 0.7f, 1);
        }
        else if (n == 1) {
            buttonImage[0].color = new Color(0.7f, 0.7f, 0.7f, 1);
            buttonImage[1].color = new Color(1, 1, 1, 1);
            buttonImage[2].color = new Color(0.7f, 0.7f, 0.7f, 1);
        } else {
            buttonImage[0].color = new Color(0.7f, 0.7f, 0.7f, 1);
            buttonImage[1].color = new Color(0.7f, 0.7f, 0.7f, 1);
            buttonImage[2].color = new Color(1, 1, 1, 1);

        }
    }

    public void ShowBackButton() {
        backButtonImage.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        backButtonImage.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public void CloseBackButton() {
        backButtonImage.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        backButtonImage.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    void ChangeBackButton() {
        backButton.SetActive(true);
    }
}
