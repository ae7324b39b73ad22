using UnityEngine;

// The game's shared state
public class GlobalGameHandler : MonoBehaviour {
	public enum GameState { GameStart }

	public static GameState gameState;
	public static int playerNo;                     //Robot the player chose, 0 to 4
	public static int PizzaNo;                      //Coins collected in this level
	public static bool LevelPauseFlag;
	/// <summary>
	/// Scene sets 100 for every level; this initializer matters only before the first.
	/// </summary>
	public static float damage_player = 100;        //Health of the player, 0 to 100
	public static int LevelTargetCount;             //Targets left to destroy
	public static bool LevelSuccessFlag, LevelOverFlag, LevelTimesUpFlag;
	public static bool isAttackedDoneOnce, isSpecialAttackNinja, isPlayerFlying;
}
