using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Update does nothing, so this component performs no work as written.
/// </summary>
public class Restart : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }
}
