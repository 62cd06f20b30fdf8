using UnityEngine;

/// <summary>
/// Required beside NavObject_F5 (its RequireComponent); no script reads a member of it.
/// </summary>
public class PolygonLine_F5 : MonoBehaviour {
}
