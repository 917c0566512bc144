/*
 * Drives the game headless: Main installs Build as the level builder, loads Practice when the
 * first argument is Practice and Level otherwise, then shoots each other named object and steps
 * frames until the delayed calls settle. Build assembles every scene in code and, since the host
 * never calls Start itself, sends Start to the target and then the player once all parts exist.
 */
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Application.build = Build;
		Application.LoadLevel(args.Length > 0 && args[0] == "Practice" ? "Practice" : "Level");
		foreach (string name in args) {
			if (name == "Practice") continue;
			Shoot(name);
			// At least 30 frames run; after that, pending invokes keep the loop going, but a time
			// scale of 0 freezes Time.time, so due calls could never arrive and the loop ends
			// instead.
			for (int frame = 0; frame < 30 || (MonoBehaviour.invokes.Count > 0 && Time.timeScale > 0); frame++) {
				MonoBehaviour.Frame(1 / 60f);
			}
			Debug.Log("hits " + Game.NumArrowsInTarget + ", distance " + Game.CurrentDistance + ", best " + Game.BestDistance);
		}
	}

	public static void Shoot(string name)
	{
		Debug.Log("shoot " + name);
		GameObject hit = GameObject.Find(name);
		// A name with no active object gives a null body, still shot along +z.
		GameObject.Find("Target").GetComponent<StairDismount>().HandleShot(hit == null ? null : hit.GetComponent<Rigidbody>(), new Vector3(0, 0, 1));
	}

	public static void Build(string level)
	{
		Make("Main Camera").AddComponent<Camera>();
		Make("Zoom Camera").AddComponent<Camera>();
		Make("HeadshotLabel");
		Make("NewBestDistanceLabel").AddComponent<NewBestDistanceLabel>();
		Make("RestartButton").AddComponent<RestartButton>();
		GameObject player = Make("Player");
		player.AddComponent<Game>();
		player.transform.localPosition = new Vector3(0, 0, -5);
		Part(Make("Floor")).gameObject.tag = "floor";
		GameObject target = Make("Target");
		target.AddComponent<RagdollHelper>();
		StairDismount main = target.AddComponent<StairDismount>();
		main.bloodPrefab = new GameObject("Blood");
		main.hitSound = target.AddComponent<AudioSource>();
		Transform neck = Part(Make("Neck", Part(Make("Spine", target.transform, 1)).transform, 0.6f)).transform;
		GameObject fruit = Make("hit_object", neck, 0.3f);
		Part(fruit).constraints = RigidbodyConstraints.FreezeAll;
		// Set after Part, so this tag replaces the target tag that Part gave the fruit.
		fruit.tag = "Exploder";
		fruit.AddComponent<AudioSource>();
		fruit.AddComponent<Exploder>();
		target.SendMessage("Start");
		player.SendMessage("Start");
	}

	static GameObject Make(string name, Transform parent = null, float height = 0)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(0, height, 0);
		return o;
	}

	static Rigidbody Part(GameObject o)
	{
		Rigidbody body = o.AddComponent<Rigidbody>();
		body.isKinematic = true;
		o.tag = "target";
		return body;
	}
}
