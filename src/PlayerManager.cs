using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {

	public static bool touchScreen = true;
	//this script wiil contain all functions which will tell about behaviour of player

	public GameObject Transformer;                  //An object to play transformation animation from Car to Humanoid
	public GameObject carSittingButton;             //Button when the player is nearby to RCC Car
	public GameObject CarControl;                   //Controllers when the player is in car mode
	public GameObject RobotControl;				    //Controllers when the player is in Robot Mode
	public GameObject hand;                         //Hand object indactes that move to move with joystick which appear at 3rd level
	public Image  healthbar, healthbar2;            //Heath bar of the player
	public Button Kick,jump,Punch,flyModeExit,flyModeEnter,upButton,downButton;            //Robot mode control buttons
	public Text coinCountText;					    //The coins a player can colect
	Vector3 TargetPosition;                         // Position of the enemy like Tank or Plane who is in Radar System
	Quaternion TargetRotation;                      // Rotation of the enemy
	bool IsCar;                                     // To tell he is in robot mode or car mode
    public Texture joystick, touchJoystick;         // Joystick texture for next buttons and touch control Texture

    public static bool IsJump = false;              // To tell that player is falling off to the ground after action is done
    public static GameObject Target;		  			// Currently the player has the control could be Car or Robot
	Vector3 moveDirection;							// Direction in which the falling force will be applied

	public EasyJoystick easyJoystick;				//Joystick used to control the player

	public GameObject[] punchColliders;				//Dynamic colliders to calculate number of hits on the enemy
	public GameObject[] leftKickColliders;
	public GameObject[] rightKickColliders;
	public GameObject[] players;					//5 Robots of the playable player

	bool isup,isdown, isFly;        				//To control wether player will fly up or down or is already in fly mode
	bool isOver;                                    //To tell that whether the level is complete or not

	void Awake()
	{
		RobotControl.SetActive (false);
		players [0].SetActive (false);
		players [1].SetActive (false);
		players [2].SetActive (false);
		players [3].SetActive (false);
		players [4].SetActive (false);
		Transformer.SetActive (false);
		healthbar.fillAmount = 1;
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameStart;
		//Selecting the type of playing robot and assigning target and join stick target
		if (GlobalGameHandler.playerNo == 0) {
			players [0].SetActive (true);
			easyJoystick.XAxisTransform = players [0].transform;
			easyJoystick.YAxisTransform = players [0].transform;
			// Target is static, so it is shared by every PlayerManager and remains set after the
			// scene changes.
			Target = players [0];
		} else if (GlobalGameHandler.playerNo == 1) {
			players [1].SetActive (true);
			easyJoystick.XAxisTransform = players [1].transform;
			easyJoystick.YAxisTransform = players [1].transform;
			Target = players [1];
		} else if (GlobalGameHandler.playerNo == 2) {
			players [2].SetActive (true);
			easyJoystick.XAxisTransform = players [2].transform;
			easyJoystick.YAxisTransform = players [2].transform;
			Target = players [2];
		} else if (GlobalGameHandler.playerNo == 3) {
			players [3].SetActive (true);
			easyJoystick.XAxisTransform = players [3].transform;
			easyJoystick.YAxisTransform = players [3].transform;
			Target = players [3];
		} else if (GlobalGameHandler.playerNo == 4) {
			players [4].SetActive (true);
			easyJoystick.XAxisTransform = players [4].transform;
			easyJoystick.YAxisTransform = players [4].transform;
			Target = players [4];
		}


		// ControlsChange below applies the current touchScreen mode and then flips it, so the next
		// call switches to the other mode.
		easyJoystick.enableXaxis = false;
		IsCar = true;			    //Reseting the flag
		GlobalGameHandler.PizzaNo = 0;							// Reset the coins number
		GlobalGameHandler.LevelPauseFlag = false;               //reset level pause flag

		ControlsChange ();			// Control logic as telled earlier
	}

	void ControlsSelection()
	{
		/// if the touchscreen is true then the player will be controlled via touch screen else it will be controlled via controll buttons
		if (touchScreen) {
			easyJoystick.enableXaxis = false;
			easyJoystick.areaTexture = joystick;
			Target.GetComponent<TouchScreenController>().enabled = true;
		} else {
			hand.SetActive (false);
			easyJoystick.enableXaxis = true;
			easyJoystick.areaTexture = touchJoystick;
			Target.GetComponent<TouchScreenController>().enabled = false;
            easyJoystick.XAxisTransform = Target.transform;
        }
	}

	public void ControlsChange()
	{
		ControlsSelection ();
		// The flag is flipped after it is applied, so it holds the mode that the next call will
		// switch to, not the one now active.
		touchScreen = !touchScreen;
	}

	void Start ()
	{
		// This applies the value that ControlsChange left in Awake; touchScreen is set to true
		// only after that.
		ControlsSelection ();			// Default is touch screen mode
		IsJump =false;					// Basic conditional reset
		touchScreen = true;				//could be replaced by the code written in earlier function
		hand.SetActive (true);		
		StartCoroutine(HandControl());
	}

	void Update()
	{

		// Setting value and image of the coins
		coinCountText.text = PlayerPrefs.GetInt ("Coins").ToString();

		/// is the player is falling
		if (IsJump) {
			// Adds 10 units per second of upward motion in the target's local up axis while IsJump
			// is set; at 60 fps that is about 0.17 units per frame.
			moveDirection = Target.transform.TransformDirection (Vector3.up) *10f;        //multiply 10 to give it dangling effect

			// Move Action base don direction
			Target.transform.position += moveDirection * Time.deltaTime;
		}

		//if levelpause is false and game state is in game start
		if (!GlobalGameHandler.LevelPauseFlag  && GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameStart) {
			
			//get targets position and rotation
			TargetPosition= Target.transform.position;
			TargetRotation = Target.transform.rotation;

			//on key down T transform function will be called
			if(Input.GetKeyDown(KeyCode.T) && Target != Transformer)
			{
				// T is ignored while the transformer has the player, so the 8 second sequence is
				// not started again before it ends.
				RobotTransformation();
			}
			//updating health bar by comparing its values with damange of robot
			try {
				// damage_player is on a 0 to 100 scale mapped onto the 0 to 1 fill range; for
				// example 75 gives a fill of 0.75.
				healthbar.fillAmount = GlobalGameHandler.damage_player*0.01f;
				healthbar2.fillAmount = GlobalGameHandler.damage_player*0.01f;
			}catch{}

			// if all the targets are destroyed the level is successfull
			if(GlobalGameHandler.LevelTargetCount<= 0 && isOver != true)
			{
				// isOver makes success or defeat start its coroutine only once, even though this
				// check runs every frame.
				isOver = true;
				// waitforLevel checks the target count again after its delay, so success is only
				// flagged if the count is still at or below zero.
				StartCoroutine (waitforLevel());
			}
			//if health reaches to 0 then the game will be killed out
			if(GlobalGameHandler.damage_player <=0 && !isOver)
			{
				// With no car object the robot plays its death animation; otherwise the car's
				// first child is shown as its defeat effect.
				if(BuutonFunctionHandler.CarObject == null)
				{
					GameObject.Find ("Main Player").GetComponent<Animator>().Play("DeathBack");
				} else {
					BuutonFunctionHandler.CarObject.transform.GetChild(0).gameObject.SetActive(true);
				}
					// Set before the coroutine starts so the next frame does not start a second
					// CheckLevel.
					isOver = true;
					StartCoroutine(CheckLevel());
			}

			// If he is car mode
			if(RCCCarChange.selectScreen==false)
			{
					// Camera settings are rewritten every frame while the select screen is closed,
					// so values set elsewhere for this camera are replaced on the next Update.
					GetComponent<EVP.VehicleCameraController>().target =  Target.transform;
					GetComponent<EVP.VehicleCameraController>().targetFixedPosition =  Target.transform;
					GetComponent<RCCCarCamera>().enabled = false;
					GetComponent<RCCCarChange>().enabled = true;
					GetComponent<RCCCamManager>().enabled = false;
				GetComponent<EVP.VehicleCameraController>().enabled = true;
				GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 7.55f;
				GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 6.31f;
				GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.viewHeightRatio = 0.68f;
				GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
				

			} 
				// if the in not in robot mode
			else {

					// change target fo virtual camera to take a birds eye view
					try{
						// Any exception here, such as a missing car object, is swallowed so the
						// flag check below still runs.
						GetComponent<EVP.VehicleCameraController>().target = BuutonFunctionHandler.CarObject.transform;
					   GetComponent<EVP.VehicleCameraController>().targetFixedPosition = BuutonFunctionHandler.CarObject.transform;
					GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 15.25f;
					GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 5.03f;
					GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.viewHeightRatio = 0.5f;
					GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = true;
					
					GameObject.Find("RCCMainCamera").GetComponent<RCCCarCamera>().playerCar = BuutonFunctionHandler.CarObject.transform;
							///enabling car control
					BuutonFunctionHandler.CarObject.GetComponent<RCCCarControllerV2>().canControl = true;
					//Turning engine
					if(!BuutonFunctionHandler.CarObject.GetComponent<RCCCarControllerV2>().engineRunning)
						BuutonFunctionHandler.CarObject.GetComponent<RCCCarControllerV2>().KillOrStartEngine();
					}catch{}
					// Player cant control robot
					if(GlobalGameHandler.LevelSuccessFlag || GlobalGameHandler.LevelOverFlag || GlobalGameHandler.LevelTimesUpFlag)
						return;
					// enabling car mode
					GetComponent<RCCCarChange>().CarContorlEnabled();
					// When a level success, over or time-up flag is set, the return above leaves
					// Update early, so the fly up and down movement below does not run that frame.
					carSittingButton.SetActive(false);
			}
		}

		/// Flying up while flying mode is on 
		if (isup == true) {
			Debug.Log ("up");
			Target.transform.position += Target.transform.TransformDirection (Vector3.up * 10f * Time.deltaTime);
		}
		/// while flying and what to get down
		if (isdown == true) {
			Debug.Log ("down");
			// -220.3444 is the lowest height the robot may descend to; below it the down button
			// has no effect.
			if(Target.transform.position.y >= -220.3444f)
				Target.transform.position += Target.transform.TransformDirection (Vector3.down * 5f * Time.deltaTime);

		}

	}

	/// Car to robot and visa versa transition
	public void RobotTransformation()
	{
		/// if it is in car mode
		if (IsCar) {
			GetComponent<EVP.VehicleCameraController>().enabled=true;
		}
		// putting transformer object to players position
		Transformer.transform.position = Target.transform.position;
		Transformer.transform.rotation = Target.transform.rotation;
		// Only the X rotation is forced to 90 degrees; the Y and Z angles keep the target's
		// heading.
		Transformer.transform.rotation = Quaternion.Euler (new Vector3 (90f, Transformer.transform.rotation.eulerAngles.y, Transformer.transform.rotation.eulerAngles.z));
		Transformer.SetActive (true);
		RobotControl.SetActive (false);
		CarControl.SetActive (false);
		// Passes IsCar before it is toggled, so WaitForControl picks the animation for the mode
		// being left.
		StartCoroutine(WaitForControl(IsCar));
		//setting flag to toggle car to robot mode and visa versa
		IsCar = !IsCar;
		//Setting new target as transformer
		Target = Transformer;
		//Transformer wait to take the form and then camera will change target
		GetComponent<EVP.VehicleCameraController>().target = Transformer.transform.GetChild(0);
		// While transforming, the camera follows the transformer's first child at a close 5.41
		// distance and 1.05 height.
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 5.41f;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 1.05f;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		GetComponent<EVP.VehicleCameraController>().targetFixedPosition = Transformer.transform;
	}

	public void RobotKick(int i)
	{
		Debug.Log ("Target =" + Target);
		///0 : Kick, 1 : Punch, 2: Jump and 3 : Special Attack
		/// starting a coroutine and animation for the particular action
		if (i == 0) {
			// Kick colliders turn on 0.26 seconds in, after the kick has started, and waitforKick1
			// turns them off at 0.8 seconds.
			StartCoroutine(waitForKick(0.26f));
			Target.GetComponent<Animator> ().Play ("Kick");
			StartCoroutine (waitforKick1(0.8f));
			
		} else if (i == 1) {
			// this global variable is important for arenatarget script -- Arenatarget, player, Enemy and Bullet script are important based on how you attack it
			// 											and what you destroy

			GlobalGameHandler.isAttackedDoneOnce = false;
			// Punch colliders are live from 0.26 seconds until waitforKick1 turns them off at 0.5
			// seconds.
			StartCoroutine(waitForSec(0.26f));
			Target.GetComponent<Animator> ().Play ("Punch");
			StartCoroutine (waitforKick1(0.5f));
		} else if (i == 2) {

			// The CharacterController stays disabled until waitforKick1 enables it again after 1.5
			// seconds.
			Target.GetComponent<CharacterController> ().enabled = false;
			Target.transform.position += new Vector3 (0, 10, 0.05f);
			// The jump attack turns on all left and right kick colliders at once, so hits can land
			// for the whole jump.
			leftKickColliders [0].GetComponent<BoxCollider> ().enabled = true;
			rightKickColliders [0].GetComponent<BoxCollider> ().enabled = true;
			leftKickColliders [1].GetComponent<BoxCollider> ().enabled = true;
			rightKickColliders [1].GetComponent<BoxCollider> ().enabled = true;
			leftKickColliders [2].GetComponent<BoxCollider> ().enabled = true;
			rightKickColliders [2].GetComponent<BoxCollider> ().enabled = true;
			leftKickColliders [3].GetComponent<BoxCollider> ().enabled = true;
			rightKickColliders [3].GetComponent<BoxCollider> ().enabled = true;
			leftKickColliders [4].GetComponent<BoxCollider> ().enabled = true;
			rightKickColliders [4].GetComponent<BoxCollider> ().enabled = true;
			// Makes Update apply the upward movement until waitforKick1 clears the flag.
			IsJump = true;
			Target.GetComponent<Animator> ().Play ("Attack");

			StartCoroutine (waitforKick1 (1.5f));
		} else if (i == 3) {			
			// it means if the player is the 2nd one only then you will able to use special attack
			Debug.Log("I m here in i = 3 :)");
			// The special-attack flags and punch colliders are set only for player 1, but
			// FireSpecialAttack is called for every robot.
			if(GlobalGameHandler.playerNo == 1)
			{
				Debug.Log ("I m in if :)");
				GlobalGameHandler.isAttackedDoneOnce = false;
				GlobalGameHandler.isSpecialAttackNinja = true;
				StartCoroutine (waitForSec (0.8f));
			}
			Target.GetComponent<RobotController> ().FireSpecialAttack ();
			StartCoroutine (waitforKick1 (1.2f));
		}

		//till an action take a place , you cant call another action
		Kick.interactable = false;
		Punch.interactable = false;
		jump.interactable = false;
	}

	//// after the delay of a particular time the kick colliders will wake up
	IEnumerator waitForKick(float i)
	{
		yield return new WaitForSeconds (i);
		// All collider arrays are indexed 0 to 4 and must hold at least five entries, one for each
		// robot.
		leftKickColliders [0].GetComponent<BoxCollider> ().enabled = true;
		leftKickColliders [1].GetComponent<BoxCollider> ().enabled = true;
		leftKickColliders [2].GetComponent<BoxCollider> ().enabled = true;
		leftKickColliders [3].GetComponent<BoxCollider> ().enabled = true;
		leftKickColliders [4].GetComponent<BoxCollider> ().enabled = true;
	}

	IEnumerator waitForSec(float i)
	{
		yield return new WaitForSeconds (i);
		punchColliders [0].GetComponent<BoxCollider> ().enabled = true;
		punchColliders [1].GetComponent<BoxCollider> ().enabled = true;
		punchColliders [2].GetComponent<BoxCollider> ().enabled = true;
		punchColliders [3].GetComponent<BoxCollider> ().enabled = true;
		punchColliders [4].GetComponent<BoxCollider> ().enabled = true;
	}

	//Delay for both punch and kick
	IEnumerator  waitforKick1(float i)
	{
		yield return new WaitForSeconds (i);
		// Ends every action: turns the buttons back on, enables the chosen robot's controller, even
		// if a transformation has begun since, and turns off all attack colliders.
		IsJump = false;								// set the falling flag to false
		Kick.interactable = true;
		Punch.interactable = true;
		jump.interactable = true;
		players [GlobalGameHandler.playerNo].GetComponent<CharacterController> ().enabled = true;
		punchColliders [0].GetComponent<BoxCollider> ().enabled = false;
		punchColliders [1].GetComponent<BoxCollider> ().enabled = false;
		punchColliders [2].GetComponent<BoxCollider> ().enabled = false;
		punchColliders [3].GetComponent<BoxCollider> ().enabled = false;
		punchColliders [4].GetComponent<BoxCollider> ().enabled = false;
		leftKickColliders [0].GetComponent<BoxCollider> ().enabled = false;
		leftKickColliders [1].GetComponent<BoxCollider> ().enabled = false;
		leftKickColliders [2].GetComponent<BoxCollider> ().enabled = false;
		leftKickColliders [3].GetComponent<BoxCollider> ().enabled = false;
		leftKickColliders [4].GetComponent<BoxCollider> ().enabled = false;
		rightKickColliders [0].GetComponent<BoxCollider> ().enabled = false;
		rightKickColliders [1].GetComponent<BoxCollider> ().enabled = false;
		rightKickColliders [2].GetComponent<BoxCollider> ().enabled = false;
		rightKickColliders [3].GetComponent<BoxCollider> ().enabled = false;
		rightKickColliders [4].GetComponent<BoxCollider> ().enabled = false;

	} 


	/// Set controls position in car mode
	public void SetPostionCar()
	{
		CarControl.SetActive(true);
		GetComponent<RadarSystem>().Player = Target;
		GetComponent<EVP.VehicleCameraController>().enabled = false;
		Transformer.SetActive (false);
	}

	//Set controls position in Robot mode

	public void SetPostionRobot()
	{

		GetComponent<EVP.VehicleCameraController>().enabled=true;
		GetComponent<EVP.VehicleCameraController>().target = Target.transform;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 1;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.distance = 2.95f;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.height = 2.11f;
		GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		GetComponent<EVP.VehicleCameraController>().targetFixedPosition = Target.transform;
		RobotControl.SetActive(true);
		GetComponent<RadarSystem>().Player = Target;
		Transformer.SetActive (false);
	}

	IEnumerator WaitForControl(bool IsCars)
	{
		// The transform runs on a fixed schedule: 2 s before the animation plays, 4 s of animation
		// in ChangeTarget, then 2 s more before controls switch, 8 s in all.
		yield return new WaitForSeconds (2f);
		if (IsCars) {
			Transformer.GetComponent<Animator> ().enabled = true;
			Transformer.GetComponent<Animator> ().Play ("Transformation");
		} else {
			Transformer.GetComponent<Animator> ().enabled = true;
			Transformer.GetComponent<Animator> ().Play ("Transformation1");
		}
		StartCoroutine (ChangeTarget ());

	}

	IEnumerator ChangeTarget()
	{
		yield return new WaitForSeconds (4f);
		Transformer.GetComponent<Animator> ().enabled = false;


		yield return new WaitForSeconds (2f);
		Target = players [GlobalGameHandler.playerNo];	// Hand the player back to the chosen robot
		// IsCar was toggled in RobotTransformation, so here true means the player has just become
		// a car.
		if (IsCar) {
			SetPostionCar ();
		} else {
			SetPostionRobot ();

		}
	}
	IEnumerator CheckLevel()
	{
		// The 3 second delay lets the defeat animation or effect play before LevelOverFlag is
		// raised.
		yield return new WaitForSeconds (3f);
		GlobalGameHandler.LevelOverFlag = true;
	}


	////*** Fly Mode Button Controllers
	/// UP Control

	public void FlyControlUpPress()
	{
		isup = true;
	}

	public void FlyControlUpRelease()
	{
		isup = false;
	}

	/// Down Control
	public void FlyControlDownPress()
	{
		// The same -220.3444 floor as in Update; pressing down below it never starts descent.
		if(Target.transform.position.y >= -220.3444f){
		Debug.Log ("yes fly");
		isdown = true;
		}
	}

	public void FlyControlDownRelease()
	{
		isdown = false;
	}

	// Start flying or land from a flying position
	public void FlyController(int status)
	{
		//Land
		if (status == 1) {
			Target.GetComponent<Animator> ().Play ("Land");
			isFly = false;
			// Landing restores the ground values for the joystick gravity and speed that flying
			// changed.
			easyJoystick.xAxisGravity = 100f;
			easyJoystick.yAxisGravity = 100f;
			easyJoystick.speed.x = 80f;
			easyJoystick.speed.y = 15f;
			GlobalGameHandler.isPlayerFlying = false;
			StartCoroutine(waitForFly(false));
		} else if (status == 0) {
			//Fly
			isFly = true;
			Debug.Log ("Flying");
			Target.GetComponent<Animator> ().Play ("Fly");
			// Flying sets the joystick gravity to 0 and uses its own speed values.
			easyJoystick.xAxisGravity = 0f;
			easyJoystick.yAxisGravity = 0f;
			easyJoystick.speed.x = 60f;
			easyJoystick.speed.y = 50f;
			GlobalGameHandler.isPlayerFlying = true;
			StartCoroutine(waitForFly(true));
		}
	}

	// Coroutine when we are getting ready to fly or land
	IEnumerator waitForFly(bool isfly)
	{
		// The branch is chosen by the isFly field that FlyController set just before starting this
		// coroutine, not by the parameter.
		if (isFly) {
			Kick.gameObject.SetActive (false);
			Punch.gameObject.SetActive (false);
			jump.gameObject.SetActive (false);
			flyModeExit.gameObject.SetActive (true);
			flyModeEnter.gameObject.SetActive (false);
			upButton.gameObject.SetActive (true);
			downButton.gameObject.SetActive (true);
			yield return new WaitForSeconds (3f);
			// isFly is cleared after the delay in both branches.
			isFly = false;
		} else {
			
			Kick.gameObject.SetActive (true);
			Punch.gameObject.SetActive (true);
			jump.gameObject.SetActive (true);
			flyModeExit.gameObject.SetActive (false);
			flyModeEnter.gameObject.SetActive (true);
			upButton.gameObject.SetActive (false);
			downButton.gameObject.SetActive (false);
			yield return new WaitForSeconds (2f);
			isFly = false;
		}
	}
	////***

	// Level complete with delay
	IEnumerator waitforLevel()
	{
		yield return new WaitForSeconds (3f);
		if(GlobalGameHandler.LevelTargetCount <= 0 && GlobalGameHandler.LevelSuccessFlag != true)
		{
			GlobalGameHandler.LevelSuccessFlag = true;
		}
	}

	// Hand animation controller
	IEnumerator HandControl()
	{
		// The hand hint stays on screen for the first 10 seconds of the level.
		yield return new WaitForSeconds (10f);
		hand.SetActive (false);
	}
}
