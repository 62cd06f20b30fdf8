/*
 * Turns a model with one finger. A horizontal drag spins this transform around its local Z axis,
 * and a vertical drag tilts the parent around X. When the finger lifts, the model keeps gliding in
 * the last horizontal direction while the speed decays. LateUpdate then clamps the parent's tilt
 * to ±40 degrees. The start button is hidden during a drag and comes back 1.5 s after release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BulidModelController : MonoBehaviour {
    Vector3 startPos1;
    Vector3 endPos1;
    float deltaX;
    float deltaY;
    float spinSpeed;
    bool isStop = false;
    bool isRightward = false;
    GameObject startPanelButton;

    public Text text;
    void Awake() {
        // The lookup needs a Canvas object with a StartPanel/StartButton child path.
        startPanelButton = GameObject.Find("Canvas").transform.Find("StartPanel/StartButton").gameObject;
    }
    void Update() {
        // Writes the parent's Euler angles into the assigned Text every frame.
        text.text = this.transform.parent.localEulerAngles.ToString();
        if (isStop) {
            // spinSpeed decays toward 0 each frame; the equality check ends the glide only once Lerp
            // has reached exactly 0.
            spinSpeed = Mathf.Lerp(spinSpeed, 0, Time.deltaTime * 7f);
            this.transform.Rotate(new Vector3(0, 0, spinSpeed) * Time.deltaTime * 50, Space.World);
            if (spinSpeed == 0) {
                isStop = false;
            }
        }
        // Two-finger input is skipped, but the glide above has already run this frame.
        if (Input.touchCount == 2)
            return;
        if (Input.touchCount == 1) {

            if (Input.touches[0].phase == TouchPhase.Moved) {
                deltaX = Input.GetTouch(0).deltaPosition.x;
                deltaY = Input.GetTouch(0).deltaPosition.y;
                startPanelButton.SetActive(false);
                // A drag of 20 px at a deltaTime of 0.02 s turns the model by 20 × 0.02 × 10 = 4
                // degrees.
                this.transform.localEulerAngles += new Vector3(0, 0, -deltaX) * Time.deltaTime * 10;
                this.transform.parent.localEulerAngles += new Vector3(deltaY, 0, 0) * Time.deltaTime * 10;

                // A deltaX of zero keeps the previous direction.
                if (deltaX > 0) {
                    isRightward = true;
                } else if (deltaX < 0) {
                    isRightward = false;
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                if (isRightward) {
                    // The glide keeps the drag's sign: a rightward drag lowers local Z, and so
                    // does a negative spin.
                    spinSpeed = -0.5f;
                } else {
                    spinSpeed = 0.5f;
                }
                isStop = true;
                Invoke("ShowStartButton", 1.5f);
            }
            // Holding the finger still cancels any glide in progress.
            if (Input.GetTouch(0).phase == TouchPhase.Stationary) {
                isStop = false;
                deltaX = 0;
            }
        }
    }

    void LateUpdate() {
        // realRX is used instead of the raw angle, which Unity reports in the range 0 to 360.
        if (realRX > 40) {
            this.transform.parent.localEulerAngles = new Vector3(40, this.transform.parent.localEulerAngles.y, this.transform.parent.localEulerAngles.z);
        } else if (realRX < -40) {
            // 320 is -40 written in the 0 to 360 range.
            this.transform.parent.localEulerAngles = new Vector3(320, this.transform.parent.localEulerAngles.y, this.transform.parent.localEulerAngles.z);
        }
    }
    float realRX {
        get {
            // This maps the angle into -180 to 180, so 350 becomes -10.
            if (this.transform.parent.localEulerAngles.x > 180) {
                return this.transform.parent.localEulerAngles.x - 360;
            } else {
                return this.transform.parent.localEulerAngles.x;
            }
        }
    }
    void ShowStartButton() {
        startPanelButton.SetActive(true);
    }
}
