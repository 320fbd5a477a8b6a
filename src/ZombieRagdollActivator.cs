using UnityEngine;

/// <summary>
/// Turns an animated body into a ragdoll: the Animator stops and the body's Rigidbodies, kinematic
/// while animated, are handed to physics so that a launch can fling them.
/// </summary>
public class ZombieRagdollActivator : MonoBehaviour
{
    public void ActivateRagdoll()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null) animator.enabled = false;

        foreach (Rigidbody body in gameObject.GetComponentsInChildren<Rigidbody>())
        {
            body.isKinematic = false;
        }
    }

    public void LaunchRagdoll(Vector3 force)
    {
        foreach (Rigidbody body in gameObject.GetComponentsInChildren<Rigidbody>())
        {
            body.AddForce(force, ForceMode.Impulse);
        }
    }
}
