/*
 * Hides its own GameObject two seconds after each time it is enabled.
 */
using UnityEngine;

public class CheckPanelScript : MonoBehaviour {
    void OnEnable() {
        Invoke("ChangeSelf", 2);
    }
    void ChangeSelf() {
        this.gameObject.SetActive(false);
    }
}
