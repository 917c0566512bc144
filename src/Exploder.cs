/*
 * On an Explode message the object is deactivated, which hides it and keeps Find from returning
 * it.
 */
using UnityEngine;

public class Exploder : MonoBehaviour
{
	void Explode()
	{
		gameObject.SetActive(false);
	}
}
