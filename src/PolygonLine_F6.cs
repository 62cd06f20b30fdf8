using UnityEngine;

/// <summary>
/// Required beside NavObject_F6 (its RequireComponent); no script reads a member of it.
/// </summary>
public class PolygonLine_F6 : MonoBehaviour {
}
