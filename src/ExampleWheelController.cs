/*
 * Spins a rigidbody about its local X axis from the arrow keys and passes the spin rate to a
 * shader property on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The property id is looked up once, so each frame's SetFloat avoids a string lookup.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    private Rigidbody m_Rigidbody;


    public float acceleration;

    // Start is called before the first frame update
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // With speed capped at 100 rad/s this value spans ±1; for example ω.x = -10 gives 0.1, and
        // beyond ±25 rad/s the value is clamped to ±0.25.
        var m_MotionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;
        
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(m_MotionAmount, -0.25f, 0.25f));
        }
    }

    public Renderer motionVectorRenderer;
}
