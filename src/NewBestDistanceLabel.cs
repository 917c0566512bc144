/*
 * On ShowNewHighScore, logs the distance and schedules the target's LevelUp two seconds later.
 */
using UnityEngine;

public class NewBestDistanceLabel : MonoBehaviour
{
	void ShowNewHighScore()
	{
		Debug.Log("new best distance " + Game.CurrentDistance);
		GameObject.Find("Target").GetComponent<StairDismount>().Invoke("LevelUp", 2);
	}
}
