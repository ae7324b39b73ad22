/*
 * Builds a Scene in each test and checks how PlayerManager responds across start-up, control
 * modes, HUD, winning, losing, camera, transformation, attacks and flight. Each test sets statics
 * or calls PlayerManager methods, then steps frames with Frame or Run and asserts on the objects
 * Scene wired up. AcrossDelay checks timed effects by requiring a condition to be false two frames
 * before its deadline and true two frames after, which pins each delay to within a few frames. The
 * engine time and the game's statics are shared, so the tests must run one at a time.
 */
using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's state are static: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class PlayerManagerTests {
	// Runs the level to two frames before start + delay, where done must not hold yet, and two frames past it, where it must
	static void AcrossDelay (Scene scene, float start, float delay, Func<bool> done)
	{
		// The run starts from the current Time.time. For start 0, delay 0.26 and time 0 it asks
		// for 0.2267 seconds, which Run rounds to 14 frames.
		scene.Run (start + delay - 2 * Scene.FrameTime - Time.time);
		Assert.False (done ());
		// Four more frames carry the run past the deadline, so done must turn true inside that
		// window.
		scene.Run (4 * Scene.FrameTime);
		Assert.True (done ());
	}

	[Fact]
	public void LevelStartShowsTheChosenRobotInJoystickModeWithTheHandForTenSeconds ()
	{
		// PizzaNo and pause are set before the Scene is built, so the test can see start-up clear
		// them.
		GlobalGameHandler.PizzaNo = 7;
		GlobalGameHandler.LevelPauseFlag = true;
		Scene scene = new Scene (3);
		PlayerManager player = scene.player;
		GameObject robot = player.players [3];

		// Of the five robots, only robot 3, the chosen one, is active.
		Assert.Equal (new[] { false, false, false, true, false }, Array.ConvertAll (player.players, p => p.activeSelf));
		Assert.Same (robot, PlayerManager.Target);
		Assert.Same (robot.transform, player.easyJoystick.XAxisTransform);
		Assert.Same (robot.transform, player.easyJoystick.YAxisTransform);
		Assert.Equal (0, GlobalGameHandler.PizzaNo);
		Assert.False (GlobalGameHandler.LevelPauseFlag);
		Assert.Equal (1, player.healthbar.fillAmount);
		Assert.True (player.easyJoystick.enableXaxis);
		Assert.Same (player.touchJoystick, player.easyJoystick.areaTexture);
		Assert.False (robot.GetComponent<TouchScreenController> ().enabled);
		Assert.True (player.hand.activeSelf);
		// start 0 measures the ten seconds from time zero.
		AcrossDelay (scene, 0, 10, () => !player.hand.activeSelf);
	}

	[Fact]
	public void ControlsChangeTurnsTouchModeOnThenOff ()
	{
		PlayerManager player = new Scene (0).player;
		TouchScreenController touch = player.players [0].GetComponent<TouchScreenController> ();
		player.ControlsChange ();
		Assert.True (touch.enabled);
		Assert.Same (player.joystick, player.easyJoystick.areaTexture);
		Assert.False (player.easyJoystick.enableXaxis);
		// A second call returns to the start-up joystick mode: touch controller off,
		// touch-joystick texture, X axis on.
		player.ControlsChange ();
		Assert.False (touch.enabled);
		Assert.Same (player.touchJoystick, player.easyJoystick.areaTexture);
		Assert.True (player.easyJoystick.enableXaxis);
	}

	[Fact]
	public void HudShowsTheSavedCoinsAndTheHealthButNotWhilePaused ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		// Coins are read from PlayerPrefs and health from damage_player out of 100, so 40 shows as
		// 0.4 on both bars after one frame.
		PlayerPrefs.SetInt ("Coins", 12);
		GlobalGameHandler.damage_player = 40;
		scene.Frame ();
		Assert.Equal ("12", player.coinCountText.text);
		Assert.Equal (0.4f, player.healthbar.fillAmount, 4);
		Assert.Equal (0.4f, player.healthbar2.fillAmount, 4);
		// While paused, a frame must leave the bar at 0.4 even though health is now 70.
		GlobalGameHandler.LevelPauseFlag = true;
		GlobalGameHandler.damage_player = 70;
		scene.Frame ();
		Assert.Equal (0.4f, player.healthbar.fillAmount, 4);
	}

	[Fact]
	public void LevelIsWonThreeSecondsAfterTheLastTargetUnlessTargetsCameBack ()
	{
		Scene scene = new Scene (0);
		GlobalGameHandler.LevelTargetCount = 0;
		scene.Frame ();
		// The three seconds are counted from the frame in which the count was already zero.
		AcrossDelay (scene, Time.time, 3, () => GlobalGameHandler.LevelSuccessFlag);

		scene = new Scene (0);
		GlobalGameHandler.LevelTargetCount = 0;
		scene.Frame ();
		// A target coming back during the wait must cancel the win, which is checked 3.1 seconds
		// later.
		GlobalGameHandler.LevelTargetCount = 1;
		scene.Run (3.1f);
		Assert.False (GlobalGameHandler.LevelSuccessFlag);
	}

	[Fact]
	public void LevelIsLostThreeSecondsAfterDeathOnFootOrInACar ()
	{
		Scene scene = new Scene (2);
		// Zero health on foot plays DeathBack on the chosen robot, and the level is lost three
		// seconds later.
		GlobalGameHandler.damage_player = 0;
		scene.Frame ();
		Assert.Equal ("DeathBack", scene.player.players [2].GetComponent<Animator> ().state);
		AcrossDelay (scene, Time.time, 3, () => GlobalGameHandler.LevelOverFlag);

		scene = new Scene (0);
		ClimbIntoCar (scene);
		GlobalGameHandler.damage_player = 0;
		scene.Frame ();
		// In the car, death shows the car's first child and leaves the robot's Animator state
		// null.
		Assert.True (scene.car.transform.GetChild (0).gameObject.activeSelf);
		Assert.Null (scene.player.players [0].GetComponent<Animator> ().state);
	}

	[Fact]
	public void CameraFollowsTheRobotOnFootAndTheCarInsideIt ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		EVP.VehicleCameraController camera = player.GetComponent<EVP.VehicleCameraController> ();
		scene.Frame ();
		Assert.Same (PlayerManager.Target.transform, camera.target);
		// On foot the camera follows the robot at distance 7.55 and height 6.31, and the car
		// camera stays off.
		Assert.Equal (new[] { 7.55f, 6.31f }, new[] { camera.smoothFollowSettings.distance, camera.smoothFollowSettings.height });
		Assert.False (player.GetComponent<RCCCarCamera> ().enabled);

		ClimbIntoCar (scene);
		// The car controls are hidden and the sit button shown before the frame, so it must be the
		// frame that flips both.
		player.CarControl.SetActive (false);
		player.carSittingButton.SetActive (true);
		scene.Frame ();
		Assert.Same (scene.car.transform, camera.target);
		Assert.Equal (15.25f, camera.smoothFollowSettings.distance);
		Assert.Same (scene.car.transform, player.GetComponent<RCCCarCamera> ().playerCar);
		Assert.True (scene.car.GetComponent<RCCCarControllerV2> ().canControl);
		Assert.True (player.CarControl.activeSelf);
		Assert.False (player.carSittingButton.activeSelf);

		// Once the level is won, a frame must leave the sit button shown and the engine running.
		GlobalGameHandler.LevelSuccessFlag = true;
		player.carSittingButton.SetActive (true);
		scene.Frame ();
		Assert.True (player.carSittingButton.activeSelf);
		Assert.True (scene.car.GetComponent<RCCCarControllerV2> ().engineRunning);
	}

	[Fact]
	public void TKeyTurnsTheTransformerToTheRobotsHeadingButNotWhilePaused ()
	{
		Scene scene = new Scene (2);
		PlayerManager player = scene.player;
		GameObject robot = player.players [2];
		robot.transform.position = new Vector3 (1, 2, 3);
		robot.transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		// A T press while paused must not show the transformer.
		GlobalGameHandler.LevelPauseFlag = true;
		Input.Press (KeyCode.T);
		scene.Frame ();
		Assert.False (player.Transformer.activeSelf);

		GlobalGameHandler.LevelPauseFlag = false;
		Input.Press (KeyCode.T);
		scene.Frame ();
		// The expected rotation tilts the robot's 90-degree heading by 90 degrees about X.
		Quaternion expected = Quaternion.Euler (new Vector3 (90, 90, 0)), actual = player.Transformer.transform.rotation;
		// q and -q are the same rotation, so the absolute dot product of the two quaternions is
		// compared with 1 to four places.
		Assert.Equal (1, Math.Abs (expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w), 4);
		Assert.True (player.Transformer.activeSelf);
		Assert.Equal (robot.transform.position, player.Transformer.transform.position);
		// Both control sets are hidden while transforming, and the Transformation animation starts
		// two seconds after the press.
		Assert.False (player.CarControl.activeSelf || player.RobotControl.activeSelf);
		AcrossDelay (scene, Time.time, 2, () => player.Transformer.GetComponent<Animator> ().state == "Transformation");
	}

	[Fact]
	public void TransformationHandsThePlayerBackToTheRobotAndTheNextOneEndsInTheCar ()
	{
		Scene scene = new Scene (2);
		PlayerManager player = scene.player;
		GameObject robot = player.players [2];
		EVP.VehicleCameraController camera = player.GetComponent<EVP.VehicleCameraController> ();
		Input.Press (KeyCode.T);
		scene.Frame ();
		// Eight seconds after T the robot is the target again, and the next lines check the robot
		// controls, the transformer, the radar and the camera.
		AcrossDelay (scene, Time.time, 8, () => PlayerManager.Target == robot);
		Assert.True (player.RobotControl.activeSelf);
		Assert.False (player.Transformer.activeSelf);
		Assert.Same (robot, player.GetComponent<RadarSystem> ().Player);
		Assert.Same (robot.transform, camera.target);
		player.RobotKick (0);
		scene.Run (1);
		Assert.Equal ("Kick", robot.GetComponent<Animator> ().state);
		// One second after the kick its colliders are off again.
		Assert.Equal (0, Scene.CollidersOn (player.leftKickColliders));

		// A second transformation moves the camera to the transformer's view child at once. After
		// 8.1 seconds it ends on Transformation1 with the car controls shown, yet punches still
		// play on the robot.
		player.RobotTransformation ();
		Assert.Same (player.Transformer.transform.GetChild (0), camera.target);
		scene.Run (8.1f);
		Assert.Equal ("Transformation1", player.Transformer.GetComponent<Animator> ().state);
		Assert.True (player.CarControl.activeSelf);
		player.RobotKick (1);
		scene.Run (1);
		Assert.Equal ("Punch", robot.GetComponent<Animator> ().state);
	}

	[Fact]
	public void KickTurnsTheLeftKickCollidersOnAndTheButtonsOffUntilItEnds ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		player.RobotKick (0);
		Assert.Equal ("Kick", player.players [0].GetComponent<Animator> ().state);
		Assert.False (player.Kick.interactable || player.Punch.interactable || player.jump.interactable);
		// start 0 measures from time zero. The left-kick colliders of all five robots come on at
		// 0.26 seconds, the attack buttons return at 0.8, and by then the colliders are off.
		AcrossDelay (scene, 0, 0.26f, () => Scene.CollidersOn (player.leftKickColliders) == 5);
		AcrossDelay (scene, 0, 0.8f, () => player.Kick.interactable && player.Punch.interactable && player.jump.interactable);
		Assert.Equal (0, Scene.CollidersOn (player.leftKickColliders));
	}

	[Fact]
	public void PunchResetsTheHitAndTurnsThePunchCollidersOnUntilHalfASecond ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		GlobalGameHandler.isAttackedDoneOnce = true;
		player.RobotKick (1);
		Assert.False (GlobalGameHandler.isAttackedDoneOnce);
		Assert.Equal ("Punch", player.players [0].GetComponent<Animator> ().state);
		AcrossDelay (scene, 0, 0.26f, () => Scene.CollidersOn (player.punchColliders) == 5);
		// The punch colliders come on at 0.26 seconds and are off again by 0.5.
		AcrossDelay (scene, 0, 0.5f, () => Scene.CollidersOn (player.punchColliders) == 0);
	}

	[Fact]
	public void JumpLiftsTheRobotWithItsControllerOffAndEveryKickColliderOnForOneAndAHalfSeconds ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		CharacterController controller = player.players [0].GetComponent<CharacterController> ();
		player.RobotKick (2);
		Assert.False (controller.enabled);
		// The robot is placed at (0, 10, 0.05) with its controller off, and all ten kick
		// colliders, left and right, are on.
		Assert.Equal (new Vector3 (0, 10, 0.05f), controller.transform.position);
		Assert.True (PlayerManager.IsJump);
		Assert.Equal (10, Scene.CollidersOn (player.leftKickColliders) + Scene.CollidersOn (player.rightKickColliders));
		Assert.Equal ("Attack", player.players [0].GetComponent<Animator> ().state);
		AcrossDelay (scene, 0, 1.5f, () => controller.enabled);
		Assert.False (PlayerManager.IsJump);
		// Precision 0 rounds to whole units, so any height from 24.5 to just under 25.5 passes.
		Assert.Equal (25, controller.transform.position.y, 0);
		Assert.Equal (0, Scene.CollidersOn (player.leftKickColliders) + Scene.CollidersOn (player.rightKickColliders));

		// A transformation begun during the jump still ends it on the robot
		scene = new Scene (0);
		controller = scene.player.players [0].GetComponent<CharacterController> ();
		scene.player.RobotKick (2);
		// T pressed mid-jump must still leave the controller on and the kick colliders off after
		// 1.6 seconds.
		Input.Press (KeyCode.T);
		scene.Run (1.6f);
		Assert.True (controller.enabled);
		Assert.Equal (0, Scene.CollidersOn (scene.player.leftKickColliders));
	}

	[Fact]
	public void SpecialAttackPlaysOnEveryRobotButOnlyRobotOneUsesThePunchColliders ()
	{
		Scene scene = new Scene (1);
		scene.player.RobotKick (3);
		Assert.Equal ("SpecialAttack", scene.player.players [1].GetComponent<Animator> ().state);
		Assert.True (GlobalGameHandler.isSpecialAttackNinja);
		// For robot 1 the special attack sets isSpecialAttackNinja and turns the punch colliders
		// on at 0.8 seconds. For robot 0 the flag stays false, and no punch collider is on a
		// second later.
		AcrossDelay (scene, 0, 0.8f, () => Scene.CollidersOn (scene.player.punchColliders) == 5);

		scene = new Scene (0);
		scene.player.RobotKick (3);
		Assert.Equal ("SpecialAttack", scene.player.players [0].GetComponent<Animator> ().state);
		Assert.False (GlobalGameHandler.isSpecialAttackNinja);
		scene.Run (1);
		Assert.Equal (0, Scene.CollidersOn (scene.player.punchColliders));
	}

	[Fact]
	public void FlyingSwapsTheAttackButtonsForTheFlyButtonsAndLandingPutsThemBack ()
	{
		PlayerManager player = new Scene (0).player;
		EasyJoystick joystick = player.easyJoystick;
		Func<float[]> settings = () => new[] { joystick.xAxisGravity, joystick.yAxisGravity, joystick.speed.x, joystick.speed.y };
		// The visibility order is kick, punch, jump, land, fly, up, down.
		Func<bool[]> shown = () => Array.ConvertAll (new[] { player.Kick, player.Punch, player.jump, player.flyModeExit, player.flyModeEnter, player.upButton, player.downButton }, b => b.gameObject.activeSelf);
		player.FlyController (0);
		Assert.Equal ("Fly", player.players [0].GetComponent<Animator> ().state);
		// Flying zeroes both axis gravities and sets speed to (60, 50), and landing restores 100,
		// 100 and (80, 15).
		Assert.Equal (new[] { 0f, 0f, 60f, 50f }, settings ());
		Assert.True (GlobalGameHandler.isPlayerFlying);
		Assert.Equal (new[] { false, false, false, true, false, true, true }, shown ());
		player.FlyController (1);
		Assert.Equal ("Land", player.players [0].GetComponent<Animator> ().state);
		Assert.Equal (new[] { 100f, 100f, 80f, 15f }, settings ());
		Assert.False (GlobalGameHandler.isPlayerFlying);
		Assert.Equal (new[] { true, true, true, false, true, false, false }, shown ());
	}

	[Fact]
	public void FlyButtonsRaiseTenAndLowerFiveUnitsASecondButNotBelowTheFloor ()
	{
		Scene scene = new Scene (0);
		PlayerManager player = scene.player;
		Transform robot = player.players [0].transform;
		// Up held for one second raises the robot 10 units, and it holds that height once
		// released. Down held for one second then lowers it 5.
		player.FlyControlUpPress ();
		scene.Run (1);
		player.FlyControlUpRelease ();
		scene.Run (1);
		Assert.Equal (10, robot.position.y, 3);
		player.FlyControlDownPress ();
		scene.Run (1);
		Assert.Equal (5, robot.position.y, 3);
		// From y = -221, a second of holding down leaves the height unchanged.
		robot.position = new Vector3 (0, -221, 0);
		scene.Run (1);
		Assert.Equal (-221, robot.position.y);

		// After down is released and pressed again from y = 0, a second of descent still leaves y
		// at 0.
		player.FlyControlDownRelease ();
		player.FlyControlDownPress ();
		robot.position = new Vector3 (0, 0, 0);
		scene.Run (1);
		Assert.Equal (0, robot.position.y);
	}

	/// <summary>
	/// Puts the player in the car the same way the example's car command does.
	/// </summary>
	static void ClimbIntoCar (Scene scene)
	{
		BuutonFunctionHandler.CarObject = scene.car;
		RCCCarChange.selectScreen = true;
	}
}
