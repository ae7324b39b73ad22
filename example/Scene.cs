// The level as its scene would hold it, laid out in code, and the engine's frames that run it
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the level's objects in code and wires them into PlayerManager before its Awake and Start
/// run. One camera rig carries PlayerManager with the camera, car-change and radar components;
/// alongside it are five robots with three attack colliders each, the transformer, the car and the
/// HUD. Frame and Run then step the level in fixed frames.
/// </summary>
public class Scene {
	/// <summary>
	/// One sixtieth of a second, so one second of Run is 60 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	public PlayerManager player;
	public GameObject car;

	public Scene (int playerNo)
	{
		// The level is loaded first and the shared statics are reset after it, so values left by
		// an earlier Scene or test do not carry into this one.
		SceneManager.LoadScene ("Level");
		// What the rest of the game leaves set when a level starts
		GlobalGameHandler.playerNo = playerNo;
		GlobalGameHandler.LevelTargetCount = 3;
		GlobalGameHandler.damage_player = 100;
		GlobalGameHandler.LevelSuccessFlag = GlobalGameHandler.LevelOverFlag = GlobalGameHandler.LevelTimesUpFlag = false;
		GlobalGameHandler.isPlayerFlying = GlobalGameHandler.isSpecialAttackNinja = false;
		BuutonFunctionHandler.CarObject = null;
		RCCCarChange.selectScreen = false;
		PlayerManager.touchScreen = true;

		// PlayerManager and the camera, car-change and radar components share this one object, so
		// GetComponent on any of them finds the others.
		GameObject rig = new GameObject ("RCCMainCamera");
		player = rig.AddComponent<PlayerManager> ();
		rig.AddComponent<EVP.VehicleCameraController> ();
		rig.AddComponent<RCCCarCamera> ();
		rig.AddComponent<RCCCarChange> ();
		rig.AddComponent<RCCCamManager> ();
		rig.AddComponent<RadarSystem> ();

		// There are five slots, matching playerNo 0 to 4, and index i of each collider array
		// belongs to robot i.
		player.players = new GameObject[5];
		player.punchColliders = new GameObject[5];
		player.leftKickColliders = new GameObject[5];
		player.rightKickColliders = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject robot = new GameObject ("Main Player");
			robot.AddComponent<Animator> ();
			robot.AddComponent<CharacterController> ();
			robot.AddComponent<TouchScreenController> ();
			robot.AddComponent<RobotController> ();
			player.players [i] = robot;
			player.punchColliders [i] = AttackCollider ("Punch", robot);
			player.leftKickColliders [i] = AttackCollider ("Left Kick", robot);
			player.rightKickColliders [i] = AttackCollider ("Right Kick", robot);
		}
		player.Transformer = new GameObject ("Transformer");
		player.Transformer.AddComponent<Animator> ();
		// The camera follows this first child of the transformer while it transforms, as the tests
		// check with GetChild(0).
		Child ("Transformer View", player.Transformer);
		car = new GameObject ("Car");
		car.AddComponent<RCCCarControllerV2> ();
		// The car's first child starts hidden, and the tests expect it shown when the player dies
		// in the car.
		Child ("Defeat Effect", car).SetActive (false);

		// HUD
		player.hand = new GameObject ("Hand");
		player.CarControl = new GameObject ("Car Controls");
		player.RobotControl = new GameObject ("Robot Controls");
		player.carSittingButton = new GameObject ("Sit In Car");
		player.healthbar = Make<Image> ("Health Bar");
		player.healthbar2 = Make<Image> ("Health Bar 2");
		player.Kick = Make<Button> ("Kick");
		player.Punch = Make<Button> ("Punch");
		player.jump = Make<Button> ("Jump");
		player.flyModeEnter = Make<Button> ("Fly");
		player.flyModeExit = Make<Button> ("Land");
		player.upButton = Make<Button> ("Up");
		player.downButton = Make<Button> ("Down");
		player.coinCountText = Make<Text> ("Coins");
		player.joystick = new Texture { name = "Joystick" };             //blank placeholders
		player.touchJoystick = new Texture { name = "Touch Joystick" };
		player.easyJoystick = Make<EasyJoystick> ("Joystick");
		// Shown only near a car or in flight
		player.carSittingButton.SetActive (false);
		player.flyModeExit.gameObject.SetActive (false);
		player.upButton.gameObject.SetActive (false);
		player.downButton.gameObject.SetActive (false);

		// Awake and Start are sent only after every field above is assigned, because before this
		// point those fields are still null.
		player.SendMessage ("Awake");
		player.SendMessage ("Start");
	}

	/// <summary>
	/// Creates a named object holding only component T and returns that component.
	/// </summary>
	static T Make<T> (string name) where T : Component, new ()
	{
		return new GameObject (name).AddComponent<T> ();
	}

	static GameObject Child (string name, GameObject parent)
	{
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		return child;
	}

	/// <summary>
	/// Each attack collider starts disabled, and the attacks turn it on for a limited time.
	/// </summary>
	static GameObject AttackCollider (string name, GameObject robot)
	{
		GameObject collider = Child (name, robot);
		collider.AddComponent<BoxCollider> ().enabled = false;
		return collider;
	}

	// How many of the attack colliders are on
	public static int CollidersOn (GameObject[] colliders)
	{
		// Every entry must carry a BoxCollider, which AttackCollider guarantees.
		return Array.FindAll (colliders, c => c.GetComponent<BoxCollider> ().enabled).Length;
	}

	/// <summary>
	/// Within each frame the engine step comes before PlayerManager's Update.
	/// </summary>
	public void Frame ()
	{
		Engine.Frame (FrameTime);
		player.SendMessage ("Update");
	}

	// Runs the level for the given seconds, 60 frames a second
	public void Run (float seconds)
	{
		// The frame count is rounded to the nearest whole frame. One second gives 60 frames and
		// 3.1 gives 186, while anything under half a frame, including zero or a negative value,
		// gives none.
		for (int i = (int) Math.Round (seconds / FrameTime); i > 0; i--)
			Frame ();
	}
}
