/*
 * Holds the round's scores in statics that survive level reloads: Start resets the hit count,
 * pushes the target farther by the levels won, reads the stored best and measures the
 * player-to-target distance.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	public static int NumArrowsInTarget;
	public static float CurrentDistance;
	public static float BestDistance;
	public static string LevelTarget = "Target";
	public static string HitObject = "hit_object";
	private static int levelsWon;

	void Start()
	{
		NumArrowsInTarget = 0;
		// Each level won puts the Target one unit farther away.
		GameObject.Find("Target").transform.localPosition += new Vector3(0, 0, levelsWon);
		BestDistance = PlayerPrefs.GetFloat(LevelTarget + HitObject + "BestDistance");
		SetTargetDistance();
	}

	public void SetTargetDistance()
	{
		CurrentDistance = Vector3.Distance(transform.position, GameObject.Find("Target").transform.position);
	}

	public void NextLevel()
	{
		// Counted before the reload, so the rebuilt level's Start places the target farther.
		levelsWon++;
		Application.LoadLevel(Application.loadedLevelName);
	}
}
