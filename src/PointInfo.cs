/*
 * Plain data holder: a floor number and x, y, z coordinates.
 */
using UnityEngine;

public class PointInfo
{
    public int floorNum;
    public float x;
    public float y;
    public float z;
}
