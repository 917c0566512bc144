/*
 * Lets a ragdoll part point back at its StairDismount.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour
{
	public StairDismount mainScript;
}
