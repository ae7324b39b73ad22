// The start: loads the level with the robot named on the command line, then runs the commands typed or piped in
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main (string[] args)
	{
		// The optional first argument is the robot index given to Scene as playerNo. With no
		// argument robot 0 is used, and an argument that is not an integer makes int.Parse throw
		// before any input is read.
		Scene scene = new Scene (args.Length > 0 ? int.Parse (args [0]) : 0);
		PlayerManager player = scene.player;
		string line;
		// Commands are read until end of input, so piped input ends the program when it runs out.
		while ((line = Console.ReadLine ()) != null) {
			// RemoveEmptyEntries makes repeated spaces harmless, and a blank line leaves no words
			// and is skipped.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			float n = 0;
			// The number is parsed with the invariant culture, so "2.5" means two and a half
			// whatever the machine's locale.
			bool number = words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out n);
			// For a one-word command the key is the word itself, and for a word followed by a
			// number it is the word plus " N". Anything else gives the empty string. For example
			// "wait 2" becomes "wait N" with n = 2, while "wait x" or three words fall through to
			// the default case.
			switch (words.Length == 1 ? words [0] : number ? words [0] + " N" : "") {
			case "t": Input.Press (KeyCode.T); break;
			case "transform": player.RobotTransformation (); break;
			case "controls": player.ControlsChange (); break;
			// RobotKick takes the attack number, as the next cases show: 0 kick, 1 punch, 2 jump,
			// 3 special.
			case "kick": player.RobotKick (0); break;
			case "punch": player.RobotKick (1); break;
			case "jump": player.RobotKick (2); break;
			case "special": player.RobotKick (3); break;
			case "fly": player.FlyController (0); break;
			case "land": player.FlyController (1); break;
			case "up": player.FlyControlUpPress (); break;
			case "down": player.FlyControlDownPress (); break;
			// Both fly buttons are released, so one command ends either a climb or a descent.
			case "release": player.FlyControlUpRelease (); player.FlyControlDownRelease (); break;
			// What the rest of the game would do
			case "health N": GlobalGameHandler.damage_player = n; break;
			// The cast truncates, so "targets 2.9" sets 2.
			case "targets N": GlobalGameHandler.LevelTargetCount = (int) n; break;
			case "coins N": PlayerPrefs.SetInt ("Coins", (int) n); break;
			// Setting the car object and selectScreen together is the same step the tests use to
			// put the player in the car.
			case "car": BuutonFunctionHandler.CarObject = scene.car; RCCCarChange.selectScreen = true; break;
			case "pause": GlobalGameHandler.LevelPauseFlag = !GlobalGameHandler.LevelPauseFlag; break;
			case "wait N": scene.Run (n); break;
			// continue skips the frame and the state line, so an unknown command changes nothing.
			default: Console.WriteLine ("unknown command: " + line); continue;
			}
			// wait has already stepped its own frames through Scene.Run. Every other command gets
			// exactly one frame, so its effect shows in the printed state.
			if (words [0] != "wait")
				scene.Frame ();
			Console.WriteLine (State (player));
		}
	}

	/// <summary>
	/// Formats the state after a command as one line of key=value pairs. Time and health are shown
	/// to two places. A hidden target is marked "(hidden)", and a null animation state or camera
	/// target prints "-".
	/// </summary>
	static string State (PlayerManager player)
	{
		GameObject target = PlayerManager.Target;
		EVP.VehicleCameraController camera = player.GetComponent<EVP.VehicleCameraController> ();
		// Each array has one collider per robot, so a kick that turns on every left-kick collider
		// reports 5 here.
		int colliders = Scene.CollidersOn (player.punchColliders) + Scene.CollidersOn (player.leftKickColliders) + Scene.CollidersOn (player.rightKickColliders);
		return string.Format (CultureInfo.InvariantCulture,
			"t={0:F2} target={1}{2} at={3} anim={4} health={5:F2}/{6:F2} coins={7} controls={8} attacks={9} colliders={10} flybuttons={11} hand={12} camera={13}@{14:F2} won={15} lost={16}",
			Time.time, target.name, target.activeSelf ? "" : "(hidden)", target.transform.position, target.GetComponent<Animator> ().state ?? "-",
			player.healthbar.fillAmount, player.healthbar2.fillAmount, player.coinCountText.text,
			player.CarControl.activeSelf ? "car" : player.RobotControl.activeSelf ? "robot" : "none",
			YesNo (player.Kick.interactable && player.Punch.interactable && player.jump.interactable), colliders,
			YesNo (player.upButton.gameObject.activeSelf && player.downButton.gameObject.activeSelf && player.flyModeExit.gameObject.activeSelf),
			YesNo (player.hand.activeSelf), camera.target == null ? "-" : camera.target.gameObject.name, camera.smoothFollowSettings.distance,
			YesNo (GlobalGameHandler.LevelSuccessFlag), YesNo (GlobalGameHandler.LevelOverFlag));
	}

	static string YesNo (bool value) { return value ? "yes" : "no"; }
}
