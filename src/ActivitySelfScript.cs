/*
 * Makes its object pulse in scale each time it is enabled and turns it every frame toward the
 * first child of the main camera.
 */
using DG.Tweening;
using UnityEngine;

public class ActivitySelfScript : MonoBehaviour
{
    private Transform cameraPoint;

    #region init

    private void Awake()
    {
        cameraPoint = Camera.main.transform.GetChild(0);
    }

    private void OnEnable()
    {
        transform.DOPunchScale(new Vector3(1f, 1f, 0f), 1.5f, 1, 1);
    }

    #endregion

    #region

    private void Update()
    {
        transform.LookAt(cameraPoint);
    }

    #endregion
}
