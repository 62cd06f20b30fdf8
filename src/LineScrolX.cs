/*
 * Scrolls the trail renderer's texture along X by 0.75 per second, so the line appears to move.
 */
using UnityEngine;

public class LineScrolX : MonoBehaviour
{
    private Material material;
    private float n = 0;

    void Awake()
    {
        material = GetComponent<TrailRenderer>().material;
    }

    void Update()
    {
        n += Time.deltaTime * 0.75f;
        material.mainTextureOffset = new Vector2(n, 0);
    }
}
