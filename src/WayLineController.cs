/*
 * Finds the WayLine child on Awake and shows it when ShowWay is called; n is not read.
 */
using UnityEngine;

public class WayLineController : MonoBehaviour {

    private GameObject wayLine;

    private void Awake() {
        wayLine = transform.Find("WayLine").gameObject;
    }

    public void ShowWay(int n) {
        wayLine.SetActive(true);
    }

}
