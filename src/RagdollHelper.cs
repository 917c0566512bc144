using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
	// On, the bodies are left to physics; off, they are kinematic again.
	public bool ragdolled
	{
		set
		{
			foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>()) {
				body.isKinematic = !value;
			}
		}
	}
}
