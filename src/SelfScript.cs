/*
 * Each enable punches the object's scale for 1.5 seconds, and every frame it turns to face the
 * main camera's first child.
 */
using UnityEngine;
using DG.Tweening;

public class SelfScript : MonoBehaviour
{
    private Transform cameraPoint;

    private void Awake()
    {
        cameraPoint = Camera.main.transform.GetChild(0);
    }

    private void OnEnable()
    {
        transform.DOPunchScale(new Vector3(800, 800, 0), 1.5f, 1);
    }
    private void Update()
    {
        transform.LookAt(cameraPoint);
    }
}
