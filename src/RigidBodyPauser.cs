using UnityEngine;

/// <summary>
/// Stops simulating its body while the level is paused and gives it back its velocities after.
/// </summary>
public class RigidBodyPauser : MonoBehaviour
{
    private Rigidbody2D rb;
    private bool paused;
    private Vector2 savedVelocity;
    private float savedAngularVelocity;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void PauseRB()
    {
        if (!paused)
        {
            savedVelocity = rb.velocity;
            savedAngularVelocity = rb.angularVelocity;
            paused = true;
        }
        rb.simulated = false;
    }

    public void UnpauseRB()
    {
        rb.simulated = true;
        if (paused)
        {
            rb.velocity = savedVelocity;
            rb.angularVelocity = savedAngularVelocity;
            paused = false;
        }
    }
}
