/*
 * Answers the ShowRestartButton message with only a log line.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
	void ShowRestartButton()
	{
		Debug.Log("show restart button");
	}
}
