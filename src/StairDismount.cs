/*
 * Handles shots against a ragdoll figure and a hit object it holds, then moves the game on to a
 * restart, a reload or the next level. Start finds scene objects by name, links every child
 * Rigidbody back here through a RagdollPartScript, nudges the target sideways and requests an ad.
 * HandleShot sends "Exploder" hits to HitObject; hits tagged "target" ragdoll the body and push
 * the struck part for a short while in Update. Timed steps are chained with Invoke, and hit counts
 * and distances are kept in static Game fields.
 */
using UnityEngine;
using System;

public class StairDismount : MonoBehaviour
{
	/// <summary>
	/// Update pushes impactTarget by impact while Time.time is below this; HandleShot sets all
	/// three fields together.
	/// </summary>
	private float impactEndTime;
	private Rigidbody impactTarget;
	private Vector3 impact;

	public int score = 0;
	public GameObject scoreTextTemplate;
	public GameObject bloodPrefab;
	public AudioSource hitSound;

	private GameObject player;
	private GameObject NewBestDistanceLabel;
	private Camera ZoomCamera;
	private Camera MainCamera;
	private GameObject hitObject;
	private GameObject HeadshotLabel;
	private Vector3 hitObjectPosition;
	private Quaternion hitObjectRotation;
	private GameObject target;

	void  Start ()
	{
		ZoomCamera = GameObject.Find("Zoom Camera").GetComponent<Camera>();
		MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		target = GameObject.Find("Target");
		HeadshotLabel = GameObject.Find("HeadshotLabel");
		HeadshotLabel.SetActive(false);
		ZoomCamera.gameObject.SetActive(false);
		MainCamera.gameObject.SetActive(true);
		NewBestDistanceLabel = GameObject.Find("NewBestDistanceLabel");
		hitObject = GameObject.Find("hit_object");
		player = GameObject.Find("Player");
		hitObjectPosition = hitObject.transform.localPosition;
		hitObjectRotation = hitObject.transform.localRotation;

		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in bodies) {
			// mainScript links each body part back to this component.
			RagdollPartScript script = body.gameObject.AddComponent<RagdollPartScript>();
			script.mainScript = this;
		}

		//randomize positioning of target
		target.transform.localPosition = new Vector3(target.transform.localPosition.x+UnityEngine.Random.Range(-1f, 1f), target.transform.localPosition.y, target.transform.localPosition.z);

		AdManager.RequestAd();
	}

	/// <summary>
	/// Null targets and "floor" hits are ignored, and quiet skips the blood and the hit sound.
	/// </summary>
	public void HandleShot(Rigidbody target, Vector3 direction, bool quiet=false)
	{ 
		if(target == null){
			return;
		}
		if(target.tag == "Exploder") {
			HitObject(direction);
			return;
		}
		if(target.tag == "floor") {
			return;
		}
		if(target.tag == "target") {
			// A part whose name contains "Neck" moves the zoom camera near it, aims it at
			// hit_object and shows the headshot label until ReturnCamera runs 3 seconds later.
			if(target.name.Contains("Neck")) {
				//zoom in camera
				ZoomCamera.transform.position = target.transform.position;
				// The camera ends up within ±1 on x and ±1.5 on y of the struck part, and 2
				// further along z.
				ZoomCamera.transform.position = new Vector3(ZoomCamera.transform.position.x+UnityEngine.Random.Range(-1f, 1f), ZoomCamera.transform.position.y+UnityEngine.Random.Range(-1.5f, 1.5f), ZoomCamera.transform.position.z+2);
				ZoomCamera.transform.LookAt(hitObject.transform);
				MainCamera.gameObject.SetActive(false);
				ZoomCamera.gameObject.SetActive(true);
				HeadshotLabel.SetActive(true);
				Invoke("ReturnCamera",3);
			}
			Game.NumArrowsInTarget++;
			if(!quiet)ShowBlood(target.position, target.rotation);
			RagdollHelper ragdoll = GetComponent<RagdollHelper>();
			ragdoll.ragdolled = true;
			impactTarget = target;
			// The push is twice the shot direction, applied as a velocity change on every frame
			// for 0.25 s; at 60 fps that is about 15 pushes.
			impact = direction * 2;
			impactEndTime = Time.time + 0.25f;
			// The check is for exactly 3, so the third hit schedules GameOver and any other count
			// takes the else branch.
			if(Game.NumArrowsInTarget == 3) {
				//last shot
				hitObject.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				hitObject.transform.GetComponent<Rigidbody>().useGravity = true;			
				Invoke("GameOver",2);
			}
			else {
				// From the hit, the fruit hides at 3 s, the body gets up at 4 s, the distance
				// updates at 5 s and the fruit returns at 7 s.
				Invoke("GetUp",4);
				Invoke("HideFruit",3);
				hitObject.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				hitObject.transform.GetComponent<Rigidbody>().useGravity = true;
			}
		}
	}

	void HideFruit()
	{
		hitObject.SetActive(false);
	}

	void ReturnCamera() 
	{
		MainCamera.gameObject.SetActive(true);
		ZoomCamera.gameObject.SetActive(false);
		HeadshotLabel.SetActive(false);
	}

	void GameOver()
	{
		// Practice never pauses or shows the restart button.
		if(Application.loadedLevelName == "Practice")return;
		// A time scale of zero freezes game time until LoadNextLevel sets it back to 1.
		Time.timeScale = 0;
		GameObject.Find("RestartButton").SendMessage("ShowRestartButton");
		AdManager.CheckShowAd();
	}

	void  ShowBlood ( Vector3 position,   Quaternion rotation  )
	{
		Instantiate(bloodPrefab, position, rotation);
		hitSound.Play();
	}

	public void HitObject (Vector3 direction)
	{
		AudioSource sound = hitObject.GetComponent<AudioSource>();
		if(sound != null){
			Debug.Log("play explode sound");
			sound.Play();
		}

		Transform head = GameObject.Find("Neck").transform;
		//zoom in camera
		ZoomCamera.transform.position = head.position;
		ZoomCamera.transform.position = new Vector3(ZoomCamera.transform.position.x+UnityEngine.Random.Range(-1f, 1f), ZoomCamera.transform.position.y+UnityEngine.Random.Range(-1.5f, 1.5f), ZoomCamera.transform.position.z+2);
		ZoomCamera.transform.LookAt(head);
		MainCamera.gameObject.SetActive(false);
		ZoomCamera.gameObject.SetActive(true);
		GameObject.Find("hit_object").SendMessage("Explode");
		// Practice reloads itself after 1 s, while other levels move on after 0.4 s.
		if(Application.loadedLevelName == "Practice") {
			Invoke("LoadNextPracticeLevel",1);
		}
		else Invoke("LoadNextLevel",0.4f);
	}

	public void LoadNextPracticeLevel()
	{		
		Application.LoadLevel("Practice");
	}

	public void LoadNextLevel()
	{
		Time.timeScale = 1;
		MainCamera.gameObject.SetActive(true);
		ZoomCamera.gameObject.SetActive(false);
		if(GameObject.Find("LevelTimerLabel") != null){
			GameObject.Find("LevelTimerLabel").SetActive(false);
		}
		// A new best distance is stored under a key built from LevelTarget and HitObject, and in
		// that case LevelUp is not scheduled here.
		if(Game.CurrentDistance > Game.BestDistance) {
			NewBestDistanceLabel.SendMessage("ShowNewHighScore");
			Game.BestDistance = Game.CurrentDistance;
			PlayerPrefs.SetFloat(Game.LevelTarget.ToString()+Game.HitObject.ToString()+"BestDistance",Game.BestDistance);
		}
		else Invoke("LevelUp",2);
	}

	public void LevelUp()
	{		
		GameObject.Find("Player").GetComponent<Game>().NextLevel();
	}

	public void GetUp()
	{
		RagdollHelper ragdoll = GetComponent<RagdollHelper>();
		ragdoll.ragdolled = false;
		// put hit_object back in position
		Invoke("PutHitObjectBack",3);
		Invoke("UpdateDistanceAfterFall",1);
	}

	private void UpdateDistanceAfterFall()
	{
		GameObject.Find("Player").GetComponent<Game>().SetTargetDistance();	
	}

	public void PutHitObjectBack()
	{
		hitObject.SetActive(true);
		Debug.Log("PutHitObjectBack");
		// This restores the pose cached in Start and freezes every axis without gravity, undoing
		// the release made in HandleShot.
		hitObject.transform.localPosition = hitObjectPosition;
		hitObject.transform.localRotation = hitObjectRotation;
		//fix fruit for if player retries or luck powerup
		hitObject.transform.GetComponent<Rigidbody>().constraints = 
			RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
				RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | 
				RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		hitObject.transform.GetComponent<Rigidbody>().useGravity = false;
	}

	void Update()
	{
		// The push lasts only until impactEndTime, which HandleShot sets.
		if (Time.time < impactEndTime) {
       		impactTarget.AddForce(impact, ForceMode.VelocityChange);
    	}
	}
}
