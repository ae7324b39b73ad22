using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's state are static: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class PlayerManagerTests {
	// Runs the level to two frames before start + delay, where done must not hold yet, and two frames past it, where it must
	static void AcrossDelay (Scene scene, float start, float delay, Func<bool> done)
	{
		scene.Run (start + delay - 2 * Scene.FrameTime - Time.time);
		Assert.False (done ());
		scene.Run (4 * Scene.FrameTime);
		Assert.True (done ());
	}

	[Fact]
	public void LevelStartShowsTheChosenRobotInJoystickModeWithTheHandForTenSeconds ()
	{
		GlobalGameHandler.PizzaNo = 7;
		GlobalGameHandler.LevelPauseFlag = true;
		Scene scene = new Scene (3);
		PlayerManager player = scene.player;
		GameObject robot = player.players [3];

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
		AcrossDelay (scene, 0, 10, () => !player.hand.activeSelf);
	}

	[Fact]
	public void TKeyTurnsTheTransformerToTheRobotsHeadingButNotWhilePaused ()
	{
		Scene scene = new Scene (2);
		PlayerManager player = scene.player;
		GameObject robot = player.players [2];
		robot.transform.position = new Vector3 (1, 2, 3);
		robot.transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		GlobalGameHandler.LevelPauseFlag = true;
		Input.Press (KeyCode.T);
		scene.Frame ();
		Assert.False (player.Transformer.activeSelf);

		GlobalGameHandler.LevelPauseFlag = false;
		Input.Press (KeyCode.T);
		scene.Frame ();
		Quaternion expected = Quaternion.Euler (new Vector3 (90, 90, 0)), actual = player.Transformer.transform.rotation;
		Assert.Equal (1, Math.Abs (expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w), 4);
		Assert.True (player.Transformer.activeSelf);
		Assert.Equal (robot.transform.position, player.Transformer.transform.position);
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
		AcrossDelay (scene, Time.time, 8, () => PlayerManager.Target == robot);
		Assert.True (player.RobotControl.activeSelf);
		Assert.False (player.Transformer.activeSelf);
		Assert.Same (robot, player.GetComponent<RadarSystem> ().Player);
		Assert.Same (robot.transform, camera.target);
		player.RobotKick (0);
		scene.Run (1);
		Assert.Equal ("Kick", robot.GetComponent<Animator> ().state);
		Assert.Equal (0, On (player.leftKickColliders));

		player.RobotTransformation ();
		Assert.Same (player.Transformer.transform.GetChild (0), camera.target);
		scene.Run (8.1f);
		Assert.Equal ("Transformation1", player.Transformer.GetComponent<Animator> ().state);
		Assert.True (player.CarControl.activeSelf);
		player.RobotKick (1);
		scene.Run (1);
		Assert.Equal ("Punch", robot.GetComponent<Animator> ().state);
	}

	static int On (GameObject[] colliders)
	{
		return Array.FindAll (colliders, c => c.GetComponent<BoxCollider> ().enabled).Length;
	}
}
