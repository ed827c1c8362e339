/*
 * Drives one side of a one-on-one match. Awake spawns the character model named in PlayerPrefs
 * and, for a computer Player Two in one-player mode, sets its skill levels. Start picks offense or
 * defense from the round's parity and sets speeds. Input methods and AI routines only set flags
 * such as moveRight, crouching, jumping, dash and faked. Update turns those flags into animation,
 * clamped horizontal movement and gravity through the CharacterController, and timed coroutines
 * clear the flags again. A defending computer reads the same flags on the opposing instance
 * through shooter, and an attacking computer runs only after StartAI.
 */
using UnityEngine;
using System.Collections;

public class PlayerControls : MonoBehaviour {

	public int score;
	/// <summary>
	/// Holds "Offense" or "Defense" once Start has run; every role branch compares against these
	/// exact strings.
	/// </summary>
	public string role;
	/// <summary>
	/// True for a human. Only Player Two sets it here, from the "Players" pref; Player One keeps
	/// its inspector value.
	/// </summary>
	public bool player;
	/// <summary>
	/// Character name read in Awake for either player; RollMove also checks it.
	/// </summary>
	public string aIName;

	/// <summary>
	/// Random turn-around point for the attacking AI: Update rerolls once the counter for the
	/// current direction falls to this value.
	/// </summary>
	private int distanceMoveTime;
	/// <summary>
	/// Lets Update run the attacking AI's walking countdown; it is false while RollMove waits out
	/// its reaction delay.
	/// </summary>
	private bool startCount;
	private bool compMoveRight;

	public float aIReactDelay;
	public float aIJumpDelay;

	public CharacterController controller;

	/// <summary>
	/// Awake sets these only for a computer Player Two in one-player mode; otherwise they keep
	/// their inspector values. levelFake is a chance out of 100, and the rest are read as 1 to 4
	/// (levelSpeed also 0).
	/// </summary>
	public int levelSpeed;
	public int levelJump;
	public int levelReact;
	public int levelFake;
	public int levelDash;
	public float moveSpeed = 20f;
	public float jumpSpeed = 5f;
	/// <summary>
	/// Direction codes here are 1 for right and 0 for left.
	/// </summary>
	public int movingDirection = 1;
	public int basketDirection = 1;
	public int oppDirection = 1;
	public float gravity = 200f;

	/// <summary>
	/// While true, Update moves and animates opposite to the requested direction until StopFake
	/// clears it.
	/// </summary>
	public bool faked;
	private bool stoppingFake;
	private int rollResult;
	public Vector3 velocity;

	private bool firstMove = true;

	/// <summary>
	/// Per-frame counters for the attacking AI. A frame walking right lowers the right counter and
	/// raises the left one, and the reverse for left, so their sum stays 56.
	/// </summary>
	private int goLeftTimeLength = 37;
	private int goRightTimeLength = 19;

	public bool moveRight;
	public bool moveLeft;

	public bool jumping;
	public bool crouching;
	/// <summary>
	/// dash triples speed for 0.1 s. dashChance is the 0.5 s window in which a second tap can start
	/// a dash.
	/// </summary>
	private bool dash;
	private bool dashChance;
	public GameObject blocker;
	private GameObject tempChar;
	/// <summary>
	/// Opposing instance that a defending computer copies. The three shooter flags below hold its
	/// previous-frame state, so only changes are acted on.
	/// </summary>
	public PlayerControls shooter;
	private bool shooterRight;
	private bool shooterLeft;
	private bool shooterShot;

	public UIPlaySound playJump;
	public UIPlaySound playDash;

	public VCDPadWithButtons dpad;
	public SmoothMoves.BoneAnimation chibi;

	public GameObject charFox;
	public GameObject charPanda;
	public GameObject charVCat;
	public GameObject charCat;
	public GameObject charLion;
	public GameObject charCactus;
	public GameObject charSkel;
	public GameObject charBear;

	/// <summary>
	/// Double-tap stages: the first press sets the first switch, release inside the window sets the
	/// second, and a press with the second set starts a dash.
	/// </summary>
	private bool dashSwitchL;
	private bool dashSwitchL2;
	private bool dashSwitchR;
	private bool dashSwitchR2;

	public bool airBorne;
	/// <summary>
	/// fingerOnRight and fingerOnLeft track MoveRight/StopRight calls; the Single flags come from
	/// the touch methods and are read by Update for a human.
	/// </summary>
	private bool fingerOnRight;
	private bool fingerOnLeft;
	private bool fingerOnRightSingle;
	private bool fingerOnLeftSingle;

	public GameObject kickDust;

	void Awake () 
	{
		// Only objects named exactly "Player One" or "Player Two" get a model. An unmatched name
		// leaves chibi and the levels at their inspector values.
		if (name == "Player Two") {
			aIName = PlayerPrefs.GetString("manualAI2");
			if (aIName == "Lazy Panda")
			{
				// The model is spawned at this object's pose and parented under the "Two Controls"
				// child, and chibi takes its BoneAnimation for every later Play call.
				tempChar = Instantiate(charPanda, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 2;
				levelJump = 1;
				levelFake = 25;
				levelReact = 1;
				levelDash = 1;
				}
			}
			else if (aIName == "Your Little Brother")
			{
				tempChar = Instantiate(charVCat, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 3;
				levelJump = 2;
				levelFake = 60;
				levelReact = 1;
				levelDash = 3;
				}
			}
			else if (aIName == "3 Points Lion")
			{
				tempChar = Instantiate(charLion, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 2;
				levelJump = 4;
				levelFake = 20;
				levelReact = 2;
				levelDash = 2;
				}
			}
			else if (aIName == "Clone Cat")
			{
				tempChar = Instantiate(charCat, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 3;
				levelJump = 3;
				levelFake = 40;
				levelReact = 3;
				levelDash = 3;
				}
			}
			else if (aIName == "Smooth Fox")
			{
				tempChar = Instantiate(charFox, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 4;
				levelJump = 3;
				levelFake = 30;
				levelReact = 3;
				levelDash = 4;
				}
			}
			else if (aIName == "Bad Eye Bear")
			{
				tempChar = Instantiate(charBear, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 4;
				levelJump = 2;
				levelFake = 25;
				levelReact = 2;
				levelDash = 1;
				}
			}
			else if (aIName == "Alien Cactor")
			{
				tempChar = Instantiate(charCactus, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				// Skill grows with LevelManger.round; for example, round 5 falls in the middle
				// band and gives speed 3, react 3, dash 2.
				if (LevelManger.round < 3)
				{
					levelSpeed = 2;
					levelReact = 2;
					levelDash = 1;
				}
				else if (LevelManger.round >= 3 && LevelManger.round < 7)
				{
					levelReact = 3;
					levelSpeed = 3;
					levelDash = 2;
				}
				else if (LevelManger.round >= 7)
				{
					levelSpeed = 4;
					levelReact = 4;
					levelDash = 3;
				}
				levelJump = 4;
				levelFake = 20;
				}
			}
			else if (aIName == "Galaxy Skeleton")
			{
				tempChar = Instantiate(charSkel, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("Two Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
				if (PlayerPrefs.GetString("Players") == "1Player")
				{
				levelSpeed = 4;
				levelJump = 3;
				levelFake = 10;
				levelReact = 4;
				// Start resets jumpSpeed to 30 on defense, so 60 only lasts through offense
				// rounds.
				jumpSpeed = 60f;
				levelDash = 4;
				}

			}
		}
		else if (name == "Player One") {
			// Player One reads its character from "PlayerChar" and sets no levels.
			aIName = PlayerPrefs.GetString("PlayerChar");
			if (aIName == "Lazy Panda")
			{
				tempChar = Instantiate(charPanda, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Your Little Brother")
			{
				tempChar = Instantiate(charVCat, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "3 Points Lion")
			{
				tempChar = Instantiate(charLion, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Clone Cat")
			{
				tempChar = Instantiate(charCat, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Smooth Fox")
			{
				tempChar = Instantiate(charFox, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Bad Eye Bear")
			{
				tempChar = Instantiate(charBear, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Alien Cactor")
			{
				tempChar = Instantiate(charCactus, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
			else if (aIName == "Galaxy Skeleton")
			{
				tempChar = Instantiate(charSkel, transform.position, transform.rotation) as GameObject;
				tempChar.transform.parent = gameObject.transform.FindChild("One Controls").transform;
				chibi = tempChar.GetComponent<SmoothMoves.BoneAnimation>();
			}
		}
	}

	void Start () 
	{
		// Odd rounds give Player One the offense and even rounds Player Two, matching the court
		// clamp in Update.
		if(LevelManger.round % 2 == 1)
		{
			if(name == "Player One")
			{
				role = "Offense";
			}
			if(name == "Player Two")
			{
				role = "Defense";		
			}
		}
		else
		{
			if(name == "Player One")
			{
				role = "Defense";	
			}
			if(name == "Player Two")
			{
				role = "Offense";
			}	
		}

		if(name == "Player One")
		{
			score = PlayerPrefs.GetInt("OneScore");
		}
		if(name == "Player Two")
		{
			score = PlayerPrefs.GetInt("TwoScore");
			// A "Players" value other than these two leaves player at its inspector value.
			if (PlayerPrefs.GetString("Players") == "1Player")
			{
				player = false;
			}
			else if (PlayerPrefs.GetString("Players") == "2Players")
			{
				player = true;
			}
		}

		// This adds a role bonus to the base moveSpeed of 20. For example, offense at levelSpeed 2
		// gives 27 and defense at levelSpeed 3 gives 29. Levels 3 and 4 share one bonus.
		if (role == "Offense"){
			if (levelSpeed == 0){
				moveSpeed = moveSpeed + 4;
			}
			else if (levelSpeed == 1){
				moveSpeed = moveSpeed + 4;
			}
			else if (levelSpeed == 2){
				moveSpeed = moveSpeed + 7;
			}
			else if (levelSpeed == 3 || levelSpeed == 4){
				moveSpeed = moveSpeed + 10;
			}
		}
		else if (role == "Defense"){
			if (levelSpeed == 0){
				moveSpeed = moveSpeed + 3;
			}
			if (levelSpeed == 1){
				moveSpeed = moveSpeed + 3;
			}
			else if (levelSpeed == 2){
				moveSpeed = moveSpeed + 6;
			}
			else if (levelSpeed == 3 || levelSpeed == 4){
				moveSpeed = moveSpeed + 9;
			}
			// Defense always jumps at 30, replacing the default 5 or Awake's 60.
			jumpSpeed = 30;
		}
	}

	/// <summary>
	/// Call after Start, since role is set there. Only an attacking computer starts the RollMove
	/// loop.
	/// </summary>
	public void StartAI()
	{
		if (!player && role == "Offense"){	
			StartCoroutine(RollMove());
		}
	}

	/// <summary>
	/// Stops current movement, waits a reaction delay, then rolls 0 for a left walk, 1 for a right
	/// walk or 2 for a jump. A level outside 1 to 4 reuses the previous delay.
	/// </summary>
	IEnumerator RollMove () 
	{	
		StopRight();
		StopLeft();
		startCount = false;
		if (levelReact == 1){
			aIReactDelay = Random.Range(.5f,1f);
		}
		else if (levelReact == 2){
			aIReactDelay = Random.Range(.3f,.7f);
		}
		else if (levelReact == 3){
			aIReactDelay = Random.Range(.1f,.3f);
		}
		else if (levelReact == 4){
			aIReactDelay = Random.Range(0f,.2f);
		}
		yield return new WaitForSeconds(aIReactDelay);
		if (aIName == "Bad Eye Bear" || aIName == "Smooth Fox" || aIName == "Alien Cactor" || aIName == "Galaxy Skeleton")
		{
			// For these four characters the first roll excludes 2, so their first action is always
			// a walk.
			if(firstMove == true)
			{
				rollResult = Random.Range(0,2);
			}
			else
			{
				rollResult = Random.Range(0,3);	
			}
		}
		else
		{
			rollResult = Random.Range(0,3);
		}
		if (rollResult == 1)
		{
			// Random.Range with ints excludes the top value, so with the counter at 19 the target
			// is 1 to 18. A target of 10 gives 19 − 10 = 9 walking frames before the next roll.
			distanceMoveTime = Random.Range(1,goRightTimeLength);
			compMoveRight = true;
		}
		else if (rollResult == 0)
		{
			distanceMoveTime = Random.Range(1,goLeftTimeLength);
			compMoveRight = false;
		}
		else
		{
			// A jump roll leaves distanceMoveTime and compMoveRight unchanged, so the Update
			// countdown continues with them.
			StartCoroutine("PrepareToJump");
		}
		firstMove = false;		
		startCount = true;
	}

	/// <summary>
	/// Offense crouches first, which stops walking and shows the crouch pose during the wait.
	/// Defense goes straight to the wait. JumpUp then acts only if still grounded.
	/// </summary>
	public IEnumerator PrepareToJump()
	{
		if (role == "Offense")
		{
			Crouch();
		}
		if (levelJump == 1){
			aIJumpDelay = Random.Range(.2f,.6f);
		}
		else if (levelJump == 2){
			aIJumpDelay = Random.Range(.2f,.5f);
		}
		else if (levelJump == 3){
			aIJumpDelay = Random.Range(.1f,.3f);
		}
		else if (levelJump == 4){
			aIJumpDelay = Random.Range(0f,.2f);
		}
		yield return new WaitForSeconds(aIJumpDelay);
		JumpUp();
	}

	void Update () 
	{
		if (controller.isGrounded) {
			
			// Each grounded frame resets facing: offense faces the basket unless crouching, and
			// defense faces the opponent.
			if (role == "Offense"){

				if (basketDirection == 1 && !crouching){
					movingDirection = 1;
					chibi.Play("Still Right");
				}
				else if (basketDirection == 0 && !crouching){
					movingDirection = 0;
					chibi.Play("Still Left");
				}
				// Counters move every grounded frame, even when MoveRight or MoveLeft refuses to
				// set a flag.
				if (!player && startCount && role == "Offense"){
					if (compMoveRight){
						MoveRight();
						goRightTimeLength--;
						goLeftTimeLength++;
						if (distanceMoveTime >= goRightTimeLength)
						{
							startCount = false;
							StartCoroutine(RollMove());
						}
					}
					else{
						MoveLeft();
						goLeftTimeLength--;
						goRightTimeLength++;
						if (distanceMoveTime >= goLeftTimeLength)
						{
							startCount = false;
							StartCoroutine(RollMove());
						}
					}	
				}
			}
			else if (role == "Defense"){
				if (oppDirection == 0){
					movingDirection = 0;
					chibi.Play("Still Left");
				}
				else if (oppDirection == 1){
					movingDirection = 1;
					chibi.Play("Still Right");
				}
			}
		}

		// Clamps x to the court half for the round: odd rounds allow −11.7 to 7.7, and even rounds
		// mirror this to −7.7 to 11.7.
		if (LevelManger.round % 2 == 1){
			if (transform.position.x <= -11.7f) {
				transform.position = new Vector3(-11.7f, transform.position.y, transform.position.z);
			}

			if (transform.position.x >= 7.7f) {
				transform.position = new Vector3(7.7f, transform.position.y, transform.position.z);
			}
		}
		else {
			if (transform.position.x >= 11.7f) {
				transform.position = new Vector3(11.7f, transform.position.y, transform.position.z);
			}
			
			if (transform.position.x <= -7.7f) {
				transform.position = new Vector3(-7.7f, transform.position.y, transform.position.z);
			}
		}
		// A human calls MoveRight or StopRight every frame, so holding a direction re-enters
		// MoveRight each frame.
		if (player) {
			if (dpad.Right || fingerOnRightSingle) {
				MoveRight();
			} else if (!dpad.Right || !fingerOnRightSingle) {
				StopRight();
			}

			if (dpad.Left || fingerOnLeftSingle) {
				MoveLeft();
			} else if (!dpad.Left || !fingerOnLeftSingle) {
				StopLeft();
			}
		}

		// The computer on defense follows the shooter once the countdown is over.
		if (!player && role == "Defense" && !LevelManger.counting) {
			FollowShooter();
		}

		// Walking needs exactly one direction flag and no crouch. A dash moves three times as
		// fast; at moveSpeed 27 that is 81 units per second.
		if (moveRight == true && moveLeft == false && crouching == false) {
			movingDirection = 1;
			if (faked == false) {
				chibi.Play("Still Right");
				if (dash == true) {
					transform.Translate (Vector3.right * moveSpeed * 3 * Time.deltaTime);			
				} else {
					transform.Translate (Vector3.right * moveSpeed * Time.deltaTime);			
				}
			} else {
				// stoppingFake lets only one StopFake run at a time, however many frames the fake
				// lasts.
				if(!stoppingFake)
				{
					StartCoroutine("StopFake");		
				}
				chibi.Play("Still Left");	
				if (dash == true) {
					transform.Translate (Vector3.left * moveSpeed * 3 * Time.deltaTime);			
				} else {
					transform.Translate (Vector3.left * moveSpeed * Time.deltaTime);			
				}
			}
		} else if (moveRight == false && moveLeft == true && crouching == false) {
			movingDirection = 0;
			if (faked == false) {
				chibi.Play("Still Left");
				if (dash == true) {
					transform.Translate (Vector3.left * moveSpeed * 3 * Time.deltaTime);			
				} else {
					transform.Translate (Vector3.left * moveSpeed * Time.deltaTime);			
				}
			} else {
				if(!stoppingFake)
				{
					StartCoroutine("StopFake");		
				}
				chibi.Play("Still Right");	
				if (dash == true) {
					transform.Translate (Vector3.right * moveSpeed * 3 * Time.deltaTime);			
				} else {
					transform.Translate (Vector3.right * moveSpeed * Time.deltaTime);			
				}
			}
		}
		if (crouching == true && role == "Offense") {
			if (movingDirection == 1) {
				chibi.Play("Crouch Right");
			} else if (movingDirection == 0) {
				chibi.Play("Crouch Left");
			}
		}
		
		// This runs every frame until StopJump clears jumping, so velocity.y is held at jumpSpeed
		// for about 0.1 s. Each of those frames starts its own StopJump.
		if (jumping == true) {
			if (role == "Offense"){
				if (basketDirection == 1)
				{
					chibi.Play("Jump Right");
				}
				else if (basketDirection == 0)
				{
					chibi.Play("Jump Left");
				}
			}
			else if (role == "Defense"){
				if (oppDirection == 1)
				{
					chibi.Play("Jump Right");
				}
				else if (oppDirection == 0)
				{
					chibi.Play("Jump Left");
				}
			}
			// The blocker is shown only during a defender's jump; StopJump hides it again.
			if (role == "Defense"){
				blocker.SetActive(true);
			}
			velocity.y = jumpSpeed;
			StartCoroutine(StopJump());
		}

		// While airborne, horizontal movement continues at normal speed whatever the crouch state:
		// the branches above move a player who isn't crouching, and this one a crouching one.
		// StopRight and StopLeft leave the move flags set until landing.
		if (airBorne == true && crouching == true){
			if (moveRight == true){
				transform.Translate (Vector3.right * moveSpeed * Time.deltaTime);
			}
			else if (moveLeft == true){
				transform.Translate (Vector3.left * moveSpeed * Time.deltaTime);
			}
		}

		// Gravity builds up in velocity.y, and controller.Move applies it and updates isGrounded
		// for the next frame's checks.
		velocity.y -= gravity * Time.deltaTime;
		controller.Move(velocity * Time.deltaTime);
	}

	/// <summary>
	/// Each new step of the shooter is followed once and fools the defender with a chance of
	/// levelFake in 100. A crouch or a jump starts one defending jump for that shot.
	/// </summary>
	void FollowShooter () {
		if (shooter.moveRight && !shooterRight) {
			faked = Random.Range(0,100) < levelFake;
			AIMoveRight();
		}
		else if (!shooter.moveRight && shooterRight) {
			// Releasing a direction on the shooter is mirrored at once, with no fake roll.
			StopRight();
		}
		if (shooter.moveLeft && !shooterLeft) {
			faked = Random.Range(0,100) < levelFake;
			AIMoveLeft();
		}
		else if (!shooter.moveLeft && shooterLeft) {
			StopLeft();
		}
		// Starts one jump per shot: shooterShot stays true until the shooter is neither crouching
		// nor airborne.
		if ((shooter.crouching || shooter.airBorne) && !shooterShot) {
			StartCoroutine("PrepareToJump");
		}
		// Stored after the comparisons so the next frame detects only new changes.
		shooterRight = shooter.moveRight;
		shooterLeft = shooter.moveLeft;
		shooterShot = shooter.crouching || shooter.airBorne;
	}

	/// <summary>
	/// jumping lasts 0.1 s, and airBorne and the blocker last 0.45 s. With several copies running,
	/// the last one started decides when airBorne ends.
	/// </summary>
	IEnumerator StopJump () 
	{
		yield return new WaitForSeconds (0.1f);
		jumping = false;
		yield return new WaitForSeconds (0.35f);
		blocker.SetActive(false);
		airBorne = false;
	}

	/// <summary>
	/// Stronger react levels end the fake sooner. Any level outside 1 to 4 keeps a delay of 0, so
	/// the fake ends on the next frame.
	/// </summary>
	IEnumerator StopFake () 
	{
		stoppingFake = true;
		float stopFakeDelay = 0;
		if (levelReact == 1){
			stopFakeDelay = Random.Range(.3f,.45f);
		}
		else if (levelReact == 2){
			stopFakeDelay = Random.Range(0.2f,.35f);
		}
		else if (levelReact == 3 || levelReact == 4){
			stopFakeDelay = Random.Range(0.1f,.25f);
		}
		yield return new WaitForSeconds (stopFakeDelay);
		faked = false;
		stoppingFake = false;
	}

	/// <summary>
	/// Works only when grounded. It cancels a crouch and plays the jump sound by sending "OnClick"
	/// to the UIPlaySound.
	/// </summary>
	public void JumpUp(){
		if (controller.isGrounded) {
			jumping = true;
			airBorne = true;
			crouching = false;
			playJump.SendMessage("OnClick");
		}		
	}

	/// <summary>
	/// On defense a crouch input becomes an immediate jump, and crouching stays false.
	/// </summary>
	public void Crouch(){
		if (controller.isGrounded) {
			if (role == "Offense"){
				crouching = true;
			}
			if (role == "Defense"){
				jumping = true;
				airBorne = true;
				playJump.SendMessage("OnClick");
			}
		}
	}

	/// <summary>
	/// The first press with no window open starts walking and opens a 0.5 s window through
	/// DashChance. A press inside the window after a release (dashSwitchR2) starts a dash. A press
	/// while dashing with no window changes nothing.
	/// </summary>
	public void MoveRight () {
		fingerOnRight = true;
		if (controller.isGrounded && !airBorne && !crouching && !jumping) {
			if (dashChance == true)
			{
				if (dash == false && dashSwitchR2 == true) {
					dash = true;
					StartCoroutine(StopDash());
				}
				moveRight = true;
			}
			else if (dash == false)
			{
				moveRight = true;
				dashSwitchR = true;			
				StartCoroutine(DashChance());
			}
		}
	}

	public void MoveLeft () {
		fingerOnLeft = true;
		if (controller.isGrounded && !airBorne && !crouching && !jumping) {
			if (dashChance == true)
			{
				if (dash == false && dashSwitchL2 == true) {
					dash = true;
					StartCoroutine(StopDash());
				}
				moveLeft = true;	
			}
			else if (dash == false)
			{
				moveLeft = true;
				dashSwitchL = true;
				StartCoroutine(DashChance());
			}
		}
	}

	/// <summary>
	/// The Single methods only set touch flags; Update turns them into MoveRight/StopRight calls
	/// for a human.
	/// </summary>
	public void MoveRightSingle () {
		fingerOnRightSingle = true;
	}
	
	public void MoveLeftSingle () {
		fingerOnLeftSingle = true;
	}
	
	public void StopRightSingle () {
		fingerOnRightSingle = false;
	}
	
	public void StopLeftSingle () {
		fingerOnLeftSingle = false;
	}

	/// <summary>
	/// randomDash takes 101 values (0 to 100), so levelDash 2 dashes on 10 of 101 calls; a level
	/// outside 1 to 4 never dashes.
	/// </summary>
	public void AIMoveRight () {
		if (controller.isGrounded && !crouching && !jumping) {
			int randomDash = Random.Range(0,101);
			int dashOdds = 0;
			if (levelDash == 1){
				dashOdds = 3;
			}
			else if (levelDash == 2){
				dashOdds = 10;
			}
			else if (levelDash == 3){
				dashOdds = 15;
			}
			else if (levelDash == 4){
				dashOdds = 25;
			}
			if (randomDash < dashOdds) {
				// If the left flag is still set, no dash starts, but StopDash still plays the
				// sound and dust and briefly crouches.
				if (moveLeft == false) {
					dash = true;
				}				
				
				moveRight = true;
				StartCoroutine(StopDash());
			} else {
				moveRight = true;
				StartCoroutine(DashChance());
			}
		}
	}
	
	public void AIMoveLeft () {
		if (controller.isGrounded && !crouching && !jumping) {
			int randomDash = Random.Range(0,101);
			int dashOdds = 0;
			if (levelDash == 1){
				dashOdds = 3;
			}
			else if (levelDash == 2){
				dashOdds = 10;
			}
			else if (levelDash == 3){
				dashOdds = 15;
			}
			else if (levelDash == 4){
				dashOdds = 25;
			}
			if (randomDash < dashOdds) {
				if (moveRight == false) {
					dash = true;
				}			
				
				moveLeft = true;
				StartCoroutine(StopDash());
			} else {
				moveLeft = true;
				StartCoroutine(DashChance());
			}
		}
	}

	/// <summary>
	/// Each call clears the window 0.5 s after it started. An earlier call can therefore close a
	/// window that a later call opened.
	/// </summary>
	IEnumerator DashChance () {
		dashChance = true;
		yield return new WaitForSeconds(0.5f);
		dashChance = false;
		dashSwitchR = false;
		dashSwitchR2 = false;
		dashSwitchL = false;
		dashSwitchL2 = false;
	}

	/// <summary>
	/// The dash lasts 0.1 s. Then a 0.1 s crouch freezes walking, since Update moves only when not
	/// crouching. The dust is destroyed 2.3 s after the start.
	/// </summary>
	IEnumerator StopDash () {
		playDash.SendMessage("OnClick");
		GameObject dust = Instantiate(kickDust, new Vector3(transform.position.x,transform.position.y - 1, transform.position.z), Quaternion.identity) as GameObject;
		dust.transform.parent = gameObject.transform;

		yield return new WaitForSeconds (.1f);
		dash = false;
		dust.GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds(.1f);
		dash = false;
		dashChance = false;
		dashSwitchR = false;
		dashSwitchR2 = false;
		dashSwitchL = false;
		dashSwitchL2 = false;
		crouching = true;
		yield return new WaitForSeconds(.1f);
		crouching = false;
		yield return new WaitForSeconds(2f);
		Destroy(dust);
	}

	/// <summary>
	/// Starts a dash without the double tap; repeated calls during a dash only keep the direction
	/// flag set.
	/// </summary>
	public void DashLeft () {
		if (dash == false) {
			dash = true;
			StartCoroutine(StopDashSingle());
		}
		moveLeft = true;
	}
	
	public void DashRight () {
		if (dash == false) {
			dash = true;
			StartCoroutine(StopDashSingle());
		}
		moveRight = true;
	}
	
	/// <summary>
	/// After the 0.1 s dash, directions without a held finger are released. After the short crouch,
	/// a held side is passed back to the Single touch flag so a human keeps walking.
	/// </summary>
	IEnumerator StopDashSingle () {
		GameObject dust = Instantiate(kickDust, new Vector3(transform.position.x,transform.position.y - 1, transform.position.z), Quaternion.identity) as GameObject;
		dust.transform.parent = gameObject.transform;

		yield return new WaitForSeconds (.1f);
		dash = false;
		dust.GetComponent<ParticleSystem>().Stop();
		dashChance = false;
		if (fingerOnLeft == false) {
			StopLeft();
		}
		if (fingerOnRight == false) {
			StopRight();
		}
		crouching = true;
		yield return new WaitForSeconds(.1f);
		crouching = false;
		if (fingerOnLeft == true) {
			MoveLeftSingle();
		} else if (fingerOnRight == true) {
			MoveRightSingle();
		}
		yield return new WaitForSeconds(2f);
		Destroy(dust);
	}

	/// <summary>
	/// During a dash or while airborne the flag stays set, so the dash runs its full time and
	/// airborne drift continues. A release inside the window arms the second tap.
	/// </summary>
	public void StopRight () {
		fingerOnRight = false;
		if (dash == false && airBorne == false) {
			moveRight = false;
			if (dashSwitchR == true && moveLeft == false) {
				dashSwitchR2 = true;
			}	
		}
	}
	
	public void StopLeft () {
		fingerOnLeft = false;
		if (dash == false && airBorne == false) {
			moveLeft = false;	
			if (dashSwitchL == true && moveRight == false) {
				dashSwitchL2 = true;
			}
		}
	}
}
