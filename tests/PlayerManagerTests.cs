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
}
