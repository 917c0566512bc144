/*
 * Checks the game through the headless host: each test rebuilds a level with Program.Build, acts
 * through HandleShot or Program.Shoot, then advances time in 0.1 second frames and inspects
 * objects, statics and stored prefs. Load resets the time scale first because the Level case of
 * the round-ending test leaves it at 0, and Game's scores and the pending invokes are statics
 * shared between tests.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
	static StairDismount Load(string level)
	{
		Time.timeScale = 1;
		Application.build = Program.Build;
		Application.LoadLevel(level);
		return GameObject.Find("Target").GetComponent<StairDismount>();
	}

	static void Run(float seconds)
	{
		// Steps 0.1 seconds at a time until the total reaches seconds, so Run(3.2f) covers about
		// 32 frames.
		for (float time = 0; time < seconds; time += 0.1f) MonoBehaviour.Frame(0.1f);
	}

	static Rigidbody Body(string name)
	{
		return GameObject.Find(name).GetComponent<Rigidbody>();
	}

	[Fact]
	public void StartHidesZoomAndJoinsTheParts()
	{
		StairDismount main = Load("Level");
		Assert.Null(GameObject.Find("Zoom Camera"));
		Assert.Null(GameObject.Find("HeadshotLabel"));
		Assert.All(main.GetComponentsInChildren<Rigidbody>(), body => Assert.Same(main, body.GetComponent<RagdollPartScript>().mainScript));
		Assert.InRange(main.transform.position.x, -1f, 1f);
		Assert.Equal(Vector3.Distance(GameObject.Find("Player").transform.position, main.transform.position), Game.CurrentDistance);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void BodyShotGoesLimpThenGetsUp(bool quiet)
	{
		StairDismount main = Load("Level");
		Rigidbody spine = Body("Spine"), fruit = Body("hit_object");
		main.HandleShot(spine, new Vector3(0, 0, 1), quiet);
		Assert.Equal(1, Game.NumArrowsInTarget);
		Assert.Equal(!quiet, GameObject.Find("Blood(Clone)") != null);
		Assert.Equal(!quiet, main.hitSound.isPlaying);
		Assert.Equal(RigidbodyConstraints.None, fruit.constraints);
		Run(0.3f);
		// The host's AddForce ignores kinematic bodies, so a positive velocity shows the spine was
		// released and pushed.
		Assert.True(spine.velocity.z > 0);
		Run(3.2f);
		// After about 3.5 seconds the fruit is inactive, so Find cannot see it.
		Assert.Null(GameObject.Find("hit_object"));
		Run(4);
		Assert.True(spine.isKinematic);
		// Finding the very same body shows the fruit was reactivated, not recreated.
		Assert.Same(fruit, Body("hit_object"));
		Assert.Equal(RigidbodyConstraints.FreezeAll, fruit.constraints);
	}

	[Fact]
	public void HeadshotZoomsForThreeSeconds()
	{
		Load("Level");
		Program.Shoot("Neck");
		GameObject zoom = GameObject.Find("Zoom Camera");
		Assert.InRange(Vector3.Distance(zoom.transform.position, Body("Neck").position), 2f, 2.7f);
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.NotNull(GameObject.Find("HeadshotLabel"));
		Run(3.2f);
		Assert.False(zoom.activeSelf);
		Assert.Null(GameObject.Find("HeadshotLabel"));
	}

	[Theory, InlineData("Level", 0), InlineData("Practice", 1)]
	public void ThirdBodyHitEndsTheRoundOutsidePractice(string level, float timeScale)
	{
		Load(level);
		// Three body hits in a row; after 2.2 seconds only the Level case expects time frozen at a
		// scale of 0.
		for (int hit = 0; hit < 3; hit++) Program.Shoot("Spine");
		Run(2.2f);
		Assert.Equal(timeScale, Time.timeScale);
	}

	[Theory, InlineData("Level", 3), InlineData("Practice", 1.5f)]
	public void FruitShotLoadsTheLevelAgain(string level, float seconds)
	{
		StairDismount main = Load(level);
		Program.Shoot("hit_object");
		Assert.Null(GameObject.Find("hit_object"));
		Run(seconds);
		Assert.NotSame(main, GameObject.Find("Target").GetComponent<StairDismount>());
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Theory, InlineData(0), InlineData(1000)]
	public void WonLevelKeepsTheBestAndGoesFarther(float best)
	{
		string key = Game.LevelTarget + Game.HitObject + "BestDistance";
		PlayerPrefs.SetFloat(key, best);
		StairDismount main = Load("Level");
		float distance = Game.CurrentDistance;
		main.LoadNextLevel();
		// Zeroed so the later checks prove the best was set again during the run.
		Game.BestDistance = 0;
		Run(2.2f);
		Assert.Equal(System.Math.Max(best, distance), PlayerPrefs.GetFloat(key));
		Assert.Equal(PlayerPrefs.GetFloat(key), Game.BestDistance);
		// Relies on Game.Start moving the rebuilt target one unit farther per level won.
		Assert.True(Game.CurrentDistance > distance);
	}

	[Theory, InlineData("Floor"), InlineData("nothing")]
	public void FloorOrNoBodyChangesNothing(string name)
	{
		Load("Level");
		Program.Shoot(name);
		Assert.Equal(0, Game.NumArrowsInTarget);
		// No scheduled calls means the shot started nothing delayed.
		Assert.Empty(MonoBehaviour.invokes);
	}
}
