/*
 * Drives the player character of a lane-based runner. Each frame, Update advances several
 * timer-driven tweens: lane switch, camera lane follow, local Y, rising and camera ground level.
 * It also turns touch swipes, taps and arrow keys into a userInput code, maps that code to lane,
 * swim-up and swim-down actions, integrates vertical velocity under gravity, positions the camera
 * target, and accumulates distance and score. Other objects reach the instance through the static
 * sharedPlayer() to report ground changes (fallOnTop, exitTop, slopeUp, slopeDown), pickups,
 * side-wall bounces and deaths. The timers share one convention: a duration of -1 means idle, a
 * start method sets it to 0, and Update adds dt and snaps to the end value once the proportion
 * reaches 1. Awake must run before sharedPlayer() is used, and Update does nothing until Init has
 * set inited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PreviewLabs;
using Holoville.HOTween;

public class Player : MonoBehaviour
{
		/// <summary>
		/// Added to currentScoreMultiplier in OnJieLiOver, two seconds after OnJieLi; for example,
		/// a multiplier of 1 becomes 1.5.
		/// </summary>
		public static float TEAM_SCORE_MULTIPLIER_DELTA = 0.5f;
		/// <summary>
		/// Update clamps local y to HEIGHT_UP only while upFactorSwitch is set, and to HEIGHT_DOWN
		/// only while downFactorSwitch is set.
		/// </summary>
		public static float HEIGHT_UP = 3.48f;
		public static float HEIGHT_DOWN = 0.5f;
		/// <summary>
		/// Lane x positions. turnLeft and turnRight tween to these values, and Die picks its crash
		/// camera animation by comparing x with half of each.
		/// </summary>
		public static float WIDTH_LEFT = -2.9f;
		public static float WIDTH_RIGHT = 2.9f;
		public static float seaHeight = 14.5f;
		/// <summary>
		/// Awake sets this to 1/60 s; Update then overwrites it every frame with Time.deltaTime
		/// capped at 0.05 s and multiplied by clockScale.
		/// </summary>
		public static float dt = 0.02f;
		/// <summary>
		/// Not assigned here, so it stays 0 unless set elsewhere; turnMiddle, setToMiddle and
		/// centerCamera use WIDTH_MID as the middle-lane x.
		/// </summary>
		public static float HEIGHT_MID;
		public static float WIDTH_MID;

		private const float normalSpeed = 20f;
		public const float rushSpeedFactor = 3f;
		public const float flashTotalTime = 3f;
		public const float whaleTotalTime = 8f;
		/// <summary>
		/// Equal to 1/45 s, one frame at the 45 fps target set in Awake; it replaces dt in the
		/// vertical integration while useFixedDt is on.
		/// </summary>
		public const float fixedDt = 0.022222223f;
		/// <summary>
		/// Distance between INGAME_NEW_DISTANCE_REACHED notifications: nextDistance starts at this
		/// value and grows by it each time totalDist passes it.
		/// </summary>
		private const int DISTANCE_INTERVAL = 1000;

		/// <summary>
		/// Assigned in Awake and cleared in OnDestroy, so sharedPlayer() returns null before Awake
		/// and after the object is destroyed.
		/// </summary>
		private static Player _sharedPlayer;

		/// <summary>
		/// Set by fallDown. While true, Update calls Die once local y drops below -6, and Die plays
		/// the fall camera animation instead of the crash path.
		/// </summary>
		public bool fallDie;
		/// <summary>
		/// Set by Die. While true, Update returns right after computing dt, which freezes movement;
		/// RebirthFromDeath clears it.
		/// </summary>
		private bool crashDie;
		public bool inDieAnimation;
		/// <summary>
		/// While set, Die sends the obstacle's root flying instead of killing the player, and
		/// fallDown leaves isControl on.
		/// </summary>
		public bool enlargeInvincible;

		/// <summary>
		/// Assigned from the second AudioSource on the object in Awake; UpdateCoin changes its
		/// pitch before each play.
		/// </summary>
		private AudioSource coinAudio;
		public AudioSource enlargeAudio;
		public AudioSource eatToolAudio;
		public AudioSource shieldAudio;
		public AudioSource magnetAudio;
		public AudioSource dieRushAudio;
		public AudioSource obstacleFlyawayAudio;
		public AudioSource fallDieAudio;
		public AudioSource smallJump;
		public AudioSource magnetLoopAudio;
		public AudioSource dieRushLoopAudio;
		public AudioSource shieldCrushAudio;
		public AudioSource superJumpAudio;
		public AudioSource obstacleFlyawayBoomAudio;
		public AudioSource hitDieAudio;
		public AudioSource acceleratorAudio;
		public AudioSource jieliAudio;
		public AudioSource numberIncreaseAudio;
		public AudioSource recordBrokenAudio;
		public AudioSource playerCrashAudio;
		public AudioSource diamonRevivedAudio;
		public AudioSource sharkBiteAudio;
		public AudioSource obstacleUpAudio;
		public AudioSource obstacleDownAudio;
		public AudioSource hitDie1Audio;
		public AudioSource kaLuLuEatEnlarge;
		public AudioSource saiXiaoXiEatEnlarge;
		public AudioSource aTieDaEatEnlarge;
		public AudioSource kaLuLuEatJieli;
		public AudioSource saiXiaoXiEatJieli;
		public AudioSource aTieDaEatJieli;
		public AudioSource kaLuLuEatCommonTool;
		public AudioSource saiXiaoXiEatCommonTool;
		public AudioSource aTieDaEatCommonTool;
		public AudioSource kaLuLuRebirth;
		public AudioSource saiXiaoXiRebirth;
		public AudioSource aTieDaRebirth;
		public AudioSource kaLuLuAccelerator;
		public AudioSource saiXiaoXiAccelerator;
		public AudioSource aTieDaAccelerator;
		public AudioSource kaLuLuCrash;
		public AudioSource saiXiaoXiCrash;
		public AudioSource aTieDaCtash;
		public AudioSource kaLuLuHitDie;
		public AudioSource saiXiaoXiHitDie;
		public AudioSource aTieDaHitDie;

		/// <summary>
		/// Backing field of currentGroundLevel: the local y that landing, lerpToMiddle and
		/// constraintLerp settle the player onto.
		/// </summary>
		public float _currentGroundLevel;
		/// <summary>
		/// The y that the camera treats as ground. It follows currentGroundLevel only through
		/// startTweenCameraGroundLevel, so the camera does not jump with every ground change.
		/// </summary>
		private float cameraGroundLevel;
		private GameObject playerCollider;
		private float speed;
		/// <summary>
		/// Per-second change of velocityY. 0 means the player is held at a level, normalGravity
		/// means a normal jump or fall, and Superjump or fallDown set stronger values.
		/// </summary>
		public float gravity;
		public float normalGravity;
		/// <summary>
		/// Launch speed for SwimUp, derived in Awake so that a jump under normalGravity rises
		/// swimUpHeight in swimUpTime.
		/// </summary>
		private float swimUpVelocityY;
		public float inGameTime;
		public float velocityY;
		public bool alive;
		public bool downFactorSwitch;
		public bool upFactorSwitch;
		private bool startFly;
		private float jumpTime;
		private float constraintPassedTime;
		private float constraintLerpTime;
		private float constraintLerpStartY;
		private float topFloorLevelY;
		/// <summary>
		/// Number of top boxes the player is currently inside. fallOnTop increments it, exitTop
		/// decrements it, and a value of 0 returns the ground to heightAboveWaypoint.
		/// </summary>
		private int topLevelCount;
		/// <summary>
		/// Counts overlapping slope boxes. Only the first one entered starts a slope, and leaving
		/// the last one calls slopeOver.
		/// </summary>
		private int slopeBoxCount;
		public bool justReturnedToRoad;
		/// <summary>
		/// Frames since TransmitToRoad. Update clears justReturnedToRoad once this passes 4, which
		/// is on the fifth frame.
		/// </summary>
		private int justReturnedFrameCount;
		private bool invincibleBuff;
		private float invinciblePassedTime;
		private InvincibleFlash flashScript;
		private GameObject whale;
		public float whalePassedTime;
		private Skip skipScript;
		public bool skipReady;
		/// <summary>
		/// Set by startFixedDt and cleared by endFixedDt. While true, gravity and velocity
		/// integrate with fixedDt instead of the frame dt.
		/// </summary>
		private bool useFixedDt;
		public bool magnetBuff;
		public bool isFlight;
		public bool isStop;
		private Enlarge enlarge;
		/// <summary>
		/// Set once the frame-time sampling in Update has averaged dtTotalSample frames; after that
		/// the sampling block does nothing.
		/// </summary>
		private bool dtFixed;
		public float score;
		public float scoreFromTaskSkills;
		/// <summary>
		/// True from a touch's Began phase until it is cancelled; a Moved phase only counts as a
		/// swipe while this is set.
		/// </summary>
		private bool isSwipe;
		/// <summary>
		/// Scale-pulse sequence on child 3. It is built once in Awake and kept alive so that
		/// OnJieLi can Restart it.
		/// </summary>
		private Sequence jieliSeq;
		public bool hasSwitchedToXiang;
		public bool rebirthSwitchingToXiang;
		public bool introPause;
		/// <summary>
		/// Seconds since the last coin. UpdateCoin restarts the pitch ladder when more than 2 s
		/// have passed.
		/// </summary>
		private float lastCoinEatDuration;
		private bool isSuperjumping;
		private Shield shield;
		public GameObject superJumpEffect;
		private bool justExitTop;
		/// <summary>
		/// Yoyo tween created in Die that shakes the parent along x; RebirthFromDeath kills it.
		/// </summary>
		private Tweener momoTweener;
		public bool isAutoTurning;
		private SpeedManager speedManager;
		private bool isBouncingFromSide;
		private bool isCameraBouncingFromSide;
		/// <summary>
		/// Game time that only advances while the road follower is updating. It stamps
		/// topKeeperDict entries for the 4 s staleness check.
		/// </summary>
		private float gameTimeElapsed;
		public bool isReadySuperJump;
		/// <summary>
		/// Stored by ReadyToSuperJump and passed to Superjump once Update sees the road proportion
		/// reach superjumpZProportion.
		/// </summary>
		private float superJumpHeight;
		private float superJumpHalfTime;
		private Vector3 superJumpPosition;
		public InGameStats inGameStats;
		public FlightStatus flightStatus;

		private bool _isControl = true;
		/// <summary>
		/// -1 means no lane movement is running; otherwise it holds the seconds elapsed in the
		/// current tween over leftRightTotalTime.
		/// </summary>
		public float leftRightDuration = -1f;
		private float leftRightXStart = -1f;
		private float leftRightXEnd = -1f;
		private float leftRightTotalTime = -1f;
		/// <summary>
		/// Camera-target lane tween timer. Its proportion only starts counting after
		/// cameraLeftRightDelay, so the camera trails the player.
		/// </summary>
		private float camLeftRightDuration = -1f;
		private float camLeftRightXStart = -1f;
		private float camLeftRightXEnd = -1f;
		private float camLeftRightTotalTime = -1f;
		/// <summary>
		/// -1 when idle; otherwise the elapsed time of the linear tween from cameraGroundLevelStart
		/// to cameraGroundLevelEnd.
		/// </summary>
		private float cameraGroundLevelDuration = -1f;
		/// <summary>
		/// Multiplies dt every frame. endIntroIfNecessary tweens it back to 1 over 0.2 s when an
		/// intro ends.
		/// </summary>
		public float clockScale = 1f;
		/// <summary>
		/// -1 when no intro is showing. Otherwise it is the userInput code (0 left, 1 right, 2 up,
		/// 3 down) the intro waits for; other inputs are ignored until it arrives.
		/// </summary>
		private float introType = -1f;
		private float lastIntroType = -1f;
		/// <summary>
		/// Last non -1 userInput. canTurnLeftRight compares it with the current input to refuse a
		/// repeated turn during a side bounce.
		/// </summary>
		private int lastUserInput = -1;
		private int userInput = -1;
		/// <summary>
		/// Step on the coin pitch ladder, kept between 0 and 12 by UpdateCoin.
		/// </summary>
		private int coinEatCount = -1;
		/// <summary>
		/// -1 when idle. Starts counting once the pitch ladder hits its cap of 12, and after 0.15 s
		/// at the cap the ladder restarts at 0.
		/// </summary>
		private float topCoinPitchDuraiton = -1f;
		/// <summary>
		/// -2 means no lane is given. Otherwise the value is passed to AutoTurner.PutOnCorrectLane
		/// after a rebirth or a shield crash.
		/// </summary>
		public int autoTurnerGivenPos = -2;
		private float illegalFlyDuration = -1f;
		/// <summary>
		/// Maps each top keeper the player is inside to the gameTimeElapsed value when it was
		/// entered. It is used to detect duplicate entries and exits without a matching entry.
		/// </summary>
		private IDictionary<GameObject, float> topKeeperDict = new Dictionary<GameObject, float>();
		/// <summary>
		/// Next totalDist value that triggers a distance notification, kept as a multiple of
		/// DISTANCE_INTERVAL.
		/// </summary>
		private int nextDistance = DISTANCE_INTERVAL;
		
		/// <summary>
		/// Each assignment is logged with its old and new values.
		/// </summary>
		public float currentGroundLevel{
			get{
				return _currentGroundLevel;
			}
			set{
				Debug.Log("set current ground value from "+_currentGroundLevel+" to "+value);
				_currentGroundLevel = value;
			}
		}
		
		public bool isControl{
			get{
				return _isControl;
			}
			set{
				Debug.Log("set isControl value from "+_isControl+" to "+value);
				_isControl = value;
			}
		}
		
		/// <summary>
		/// Returns null until Die has run for the first time.
		/// </summary>
		public Tweener GetMomoTweener(){
			return momoTweener;
		}
		
		public bool CanSwimDown(){
			return canSwimDown;
		}
		
		public void SetCanSwimDown(bool _canSwimDown){
			canSwimDown = _canSwimDown;
		}
		
		public bool GetIsBossMod(){
			return isBossMod;
		}
		
		public void SetIsBossMod(bool thisIsbossMod){
			isBossMod = thisIsbossMod;
			Debug.Log ("<color=teal>isBossMod:</color> " + isBossMod);
		}
		
		/// <summary>
		/// Clears the singleton so sharedPlayer() returns null after this instance is destroyed.
		/// </summary>
		protected virtual void OnDestroy ()
		{
				_sharedPlayer = null;
		}

	/// <summary>
	/// Returns the last multiple of DISTANCE_INTERVAL that was passed: 0 before 1000 units; after
	/// totalDist passes 1000, nextDistance is 2000 and this returns 1000.
	/// </summary>
	public int GetLastDistance ()
	{
		return nextDistance - DISTANCE_INTERVAL;
	}
	
	public bool isFixedDt(){
		return useFixedDt;
	}
	
	/// <summary>
	/// Both calls zero superjumpZPropDelta, so the superjump overshoot measured earlier does not
	/// carry into the next fixed-step phase.
	/// </summary>
	public void startFixedDt(){
		useFixedDt = true;
		superjumpZPropDelta = 0f;
	}
	
	public void endFixedDt(){
		useFixedDt = false;
		superjumpZPropDelta = 0f;
	}
	
	/// <summary>
	/// Also moves the camera ground to the new height at once, with no tween.
	/// </summary>
	public void setHeightAboveWaypoint(float height){
		heightAboveWaypoint = height;
		cameraGroundLevel = heightAboveWaypoint;
	}
	
	public float getHeightAboveWaypoint(){
		return heightAboveWaypoint;
	}
	
	public bool IsBouncingFromSide ()
	{
		return isBouncingFromSide;
	}
	
	public bool IsSuperJumping(){
		return isSuperjumping;
	}
	
	
	/// <summary>
	/// Empties both this player's top keeper record and TopKeeper's static dictionary, then drops
	/// back to the base ground height under normal gravity.
	/// </summary>
	public void ClearTopLevelCount(){
		topLevelCount = 0;
		topKeeperDict.Clear();
		TopKeeper.dict.Clear();
		currentGroundLevel = heightAboveWaypoint;
		gravity = normalGravity;
	}
	
	public int GetTopLevel(){
		return topLevelCount;
	}
	
	/// <summary>
	/// Unlike ClearTopLevelCount, this removes only the entry keyed by lastTopKeeperObject and
	/// leaves TopKeeper.dict as it is.
	/// </summary>
	public void ClearTopLevelCountForTLS(){
		topLevelCount = 0;
		gravity = normalGravity;
		topKeeperDict.Remove(lastTopKeeperObject);
		currentGroundLevel = heightAboveWaypoint;
	}
	
	public bool IsAutoTurning(){
		return isAutoTurning;
	}
	
	public bool isFreezeLeftRight(){
		return freezeLeftRight;
	}
	
	public void setFreezeLeftRight(bool value){
		freezeLeftRight = value;
	}
	/// <summary>
	/// Runs after an accepted input. If an intro is waiting and the input matches it, the intro
	/// type is remembered, cleared to -1, the clock is eased back to full speed, the intro UI is
	/// hidden and introPause is released.
	/// </summary>
	private void endIntroIfNecessary ()
	{
		if (introType >= 0f && userInput == introType) {
			lastIntroType = introType;
			introType = -1f;
			HOTween.To(sharedPlayer(), 0.2f, new TweenParms().Prop("clockScale", 1f));
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_INTRO_HIDE);
			sharedPlayer().introPause = false;
		}
	}
	
	//0 for left 1 for right ...
	public float getLastIntroType(){
		return lastIntroType;
	}
	
	//0 for left 1 for right ...
	public float getIntroType(){
		return introType;
	}
	
	public void setIntroType(float _type){
		introType = _type;
	}
	
	/// <summary>
	/// Starts a linear tween of local y from its current value. Update advances it and stops it at
	/// localYEnd; landing below the ground or EndSwimDown cancels it early.
	/// </summary>
	public void startTweenLocalY(float _localYEnd, float __localYTotalTime){
		localYStart = transform.localPosition.y;
		localYEnd = _localYEnd;
		localYDuration = 0;
		localYTotalTime = __localYTotalTime;
	}
	
	/// <summary>
	/// The start value is the current camera ground, so a new tween started midway continues from
	/// wherever the previous one had reached.
	/// </summary>
	public void startTweenCameraGroundLevel(float _cameraGroundLevelEnd, float _cameraGroundLevelTotalTime){
		Debug.Log("start tween camera ground "+_cameraGroundLevelEnd+" "+cameraGroundLevel);
		cameraGroundLevelStart = cameraGroundLevel;
		cameraGroundLevelEnd = _cameraGroundLevelEnd;
		cameraGroundLevelDuration = 0f;
		cameraGroundLevelTotalTime = _cameraGroundLevelTotalTime;
	}
	
	/// <summary>
	/// On completion Update also restores control, shows child 3 and resets the particles under the
	/// current path's parent.
	/// </summary>
	public void startRising(Vector3 _playerRisingStart, Vector3 _playerRisingEnd, float _playerRisingTotalTime){
		playerRisingStart = _playerRisingStart;
		playerRisingEnd = _playerRisingEnd;
		playerRisingDuration = 0;
		playerRisingTotalTime = _playerRisingTotalTime;
	}
	
	/// <summary>
	/// Snaps x to the tween's end and marks the lane tween idle.
	/// </summary>
	public void completeLeftRightMovement(){
		PositionX = leftRightXEnd;
		leftRightDuration = -1;
	}
	
	/** 
	 * Reverse the left right movement
	 */
	private void reverseLeftRightMovement(){
		// Both flags block a repeated turn in the same direction in canTurnLeftRight until the
		// bounce finishes.
		isBouncingFromSide = true;
		isCameraBouncingFromSide = true;
		float tempStart = leftRightXEnd;
		// The new end is the lane the move started from. For example, right from the middle (end
		// 2.9 > 0) returns to 0, and right from the left lane (end 0) returns to WIDTH_LEFT.
		if(leftRightXEnd > leftRightXStart){
			if(leftRightXEnd > 0){
				leftRightXEnd = 0;
			}else{
				leftRightXEnd = WIDTH_LEFT;
			}
		}else{
			if(leftRightXEnd < 0){
				leftRightXEnd = 0;
			}else{
				leftRightXEnd = WIDTH_RIGHT;
			}
		}
		leftRightXStart = tempStart;
		// Mirroring the elapsed time keeps x continuous. Example: moving 0 to 2.9 over 0.6 s,
		// bounced at 0.2 s with x = 0.967; the new tween runs from 2.9 to 0 with duration 0.4, so
		// prop = 0.667 and x = 0.967 again.
		leftRightDuration = leftRightTotalTime - leftRightDuration;
		Debug.Log("set isbouncing to true "+leftRightDuration);
	}
	
	/// <summary>
	/// Starts from the player's current x, so a new turn issued mid-tween begins where the previous
	/// one had reached.
	/// </summary>
	private void startLeftRightMovement(float _leftRightXEnd, float _leftRightTotalTime){
		leftRightXStart = PositionX;
		leftRightXEnd = _leftRightXEnd;
		leftRightTotalTime = _leftRightTotalTime;
		leftRightDuration = 0f;
	}
	
	public void completeCamLeftRightMovement(){
		CameraPositionX = camLeftRightXEnd;
		camLeftRightDuration = -1;
	}
	
	/// <summary>
	/// Same mirroring as reverseLeftRightMovement, but the lane ends are scaled by
	/// cameraLeftRightRatio.
	/// </summary>
	private void reverseCamLeftRightMovement(){
		float tempStart = camLeftRightXEnd;
		if(camLeftRightXEnd > camLeftRightXStart){
			if(camLeftRightXEnd > 0){
				camLeftRightXEnd = 0;
			}else{
				camLeftRightXEnd = WIDTH_LEFT*cameraLeftRightRatio;
			}
		}else{
			if(camLeftRightXEnd < 0){
				camLeftRightXEnd = 0;
			}else{
				camLeftRightXEnd = WIDTH_RIGHT*cameraLeftRightRatio;
			}
		}
		camLeftRightXStart = tempStart;
		// The delay is excluded before mirroring. Example: total 0.6, delay 0.2, bounced at 0.4
		// (0.2 s into the move); the new duration is 0.6, giving prop (0.6 - 0.2) / 0.6 = 0.667,
		// which mirrors the 0.333 already covered.
		camLeftRightDuration = camLeftRightTotalTime+cameraLeftRightDelay-(camLeftRightDuration-cameraLeftRightDelay);
	}
	
	private void startCamLeftRightMovement(float _camLeftRightXEnd, float _camLeftRightTotalTime){
		camLeftRightXStart = CameraPositionX;
		camLeftRightXEnd = _camLeftRightXEnd;
		camLeftRightTotalTime = _camLeftRightTotalTime;
		camLeftRightDuration = 0f;
	}
	
	/// <summary>
	/// Base ground height above the path. Awake overwrites it with the player's starting local y.
	/// </summary>
	float heightAboveWaypoint = 6.1f;
	
	/// <summary>
	/// Awake derives normalGravity = -2h/t² and swimUpVelocityY = -gravity * t from these values;
	/// the defaults give -10 and 10.
	/// </summary>
	public float swimUpHeight = 5f;
	public float swimUpTime = 1f;
	/// <summary>
	/// Scales lane x for the camera target. 1 makes the camera follow the lane fully, and smaller
	/// values move it less.
	/// </summary>
	public float cameraLeftRightRatio = 1f;
	
	public LeftRightStatus leftRightStatus = LeftRightStatus.MIDDLE;
	public LeftRightStatus lastLeftRightStatus = LeftRightStatus.MIDDLE;
	
	private float constraintPositionDifference = 2f;
	
	/// <summary>
	/// While sloping, y moves by roadFollower.speed times this ratio per second instead of by
	/// velocityY.
	/// </summary>
	public float slopingVelocityYRatio = 1f;
	
	/// <summary>
	/// Overwritten by each InvincibleStart call; invinciblePassedTime is compared with it in
	/// Update.
	/// </summary>
	public float invincibleTotalTime = 5f;
	/// <summary>
	/// -1 when idle. DeathRush sets it to 0 and Update ends the rush once it reaches
	/// deathRushTotalTime.
	/// </summary>
	public float deathRushDuration = -1f;
	
	public float duration = 0.25f;
	
	private float whaleRushTime = 1f;
	
	private bool isHeightMiddle = true;
	/// <summary>
	/// isInMiddleLayer accepts y within this margin plus 0.1 of the ground, which is 0.101 in
	/// total.
	/// </summary>
	private float middleLayerMargin = 0.001f;
	/// <summary>
	/// Tolerance used to end a slope near its target height, and how far below the ground a running
	/// local-y tween may sink before it is cancelled.
	/// </summary>
	private float middleLayerLerpMargin = 0.3f;
	
	/// <summary>
	/// Set in Start from the die-rush tool duration divided by 55.
	/// </summary>
	private float deathRushTotalTime;
	
	/// <summary>
	/// Must be called before Update does any work. It picks the under-road follower found by name,
	/// stops it, applies the user's base score multiplier and copies the camera's jump ratios as
	/// the values lerpToMiddle restores after a superjump.
	/// </summary>
	public void Init(){
		inited = true;
		underRoadFollower = GameObject.Find("RoadFollowerTrigger").GetComponent<RoadFollower>();
		underRoadFollower.transform.localPosition = Vector3.zero;
		roadFollower = underRoadFollower;
		roadFollower.speed = 0f;
		
		seaRoadStart = GameObject.Find("road-sea-start");
		
		UpdatacurrentScoreMultiplier(ServiceFactory.SharedFactory.GetUserInfoService().GetBaseScoreMultiplier());
		
		Camera.main.farClipPlane = roadFollower.followCamera.cameraFarClip;
		
		jieliEffect = GameObject.Find("jieliEffect").transform.GetChild(0).gameObject;
		
		cameraGroundLevel = heightAboveWaypoint;
		jumpCameraTargetHeightRatioBackup = roadFollower.followCamera.jumpCameraTargetHeightRatio;
		jumpCameraHeightRatioBackup = roadFollower.followCamera.jumpCameraHeightRatio;
		
		// Fog is switched on if it is off.
		if(!RenderSettings.fog){
			RenderSettings.fog = true;
		}
		
		flightStatus = GetComponent<FlightStatus>();
		
		flyway = GetComponent<ObstacleFlyaway>();
	}
	
	public bool isInSideBounceBox = false;
	float jumpCameraTargetHeightRatioBackup;
	float jumpCameraHeightRatioBackup;
	
	public bool inShield = false;
	
	public string xiangLevelName;
	public Path xiangPath;
	bool isSwitchingToXiang = false;
	/// <summary>
	/// Start, end and total time of the camera-ground tween set by startTweenCameraGroundLevel.
	/// </summary>
	float cameraGroundLevelStart, cameraGroundLevelEnd, cameraGroundLevelTotalTime;
	/// <summary>
	/// Ground height applied when a pending camera-ground change is triggered: by SwimUp, by
	/// Superjump, or by a rebirth while shouldChangeCameraGround is set.
	/// </summary>
	public float nextGroundLevel;
	
	public bool isInChangeCameraGroundTrigger = false;
	/// <summary>
	/// When set, the next SwimUp or Superjump tweens the camera ground to nextGroundLevel and
	/// clears the flag; lerpToMiddle clears it only when outside the change trigger.
	/// </summary>
	public bool shouldChangeCameraGround = false;
	public bool shouldChangeCameraGroundOnExitTop = false;
	/// <summary>
	/// Accumulates only on frames where |velocityY| &lt; 0.001, and is zeroed only when Update's
	/// camera-ground check fires.
	/// </summary>
	float yFreezeDuration = 0f;
	
	public LevelManager levelManager;
	
	/// <summary>
	/// Sets up everything the rest of the class reads before Init: the singleton, the jump physics,
	/// the starting ground, audio sources by index, the pause and return observers, and the helper
	/// components added to this object.
	/// </summary>
	void Awake ()
	{
		dt = 0.016666668f;
		
		isControl = false;
		screenScale = (Screen.width/Screen.height)/0.5633803f;
		_sharedPlayer = this;
		playerCollider = gameObject.transform.GetChild (0).gameObject;
		// With the defaults (height 5, time 1) this gives -2*5/1 = -10, and the next line gives a
		// launch speed of 10.
		normalGravity = -2 * swimUpHeight / (swimUpTime * swimUpTime);
		swimUpVelocityY = -normalGravity * swimUpTime;
		isStop = false;
		alive = true;
		// The camera target is the first child of the player's parent; CameraPositionX/Y and
		// Update's camera block move it.
		cameraTarget = transform.parent.GetChild (0).gameObject;
		// The player's scene height becomes both the base ground and the current ground, so the
		// player starts standing on it.
		heightAboveWaypoint = transform.localPosition.y;
		currentGroundLevel = heightAboveWaypoint;
		
		Application.targetFrameRate = 45;
		
		transform.localPosition = new Vector3 (transform.localPosition.x, currentGroundLevel, transform.localPosition.z);
		swimDownCameraTargetYOffset = 0;
		swimDownCameraHeightOffset = 0;
		
		// The AudioSource order on this object is fixed: index 0 is controlled by the music
		// setting, and indices 1–34 are assigned below. Reordering the components would swap
		// sounds.
		AudioSource[] as_ = sharedPlayer ().gameObject.GetComponents<AudioSource> ();
		coinAudio = as_ [1];
		shieldAudio = as_ [2];
		dieRushAudio = as_ [3];
		obstacleFlyawayAudio = as_ [4];
		smallJump = as_ [5];
		magnetLoopAudio = as_ [6];
		dieRushLoopAudio = as_ [7];
		shieldCrushAudio = as_ [8];
		superJumpAudio = as_ [9];
		obstacleFlyawayBoomAudio = as_ [10];
		numberIncreaseAudio = as_ [11];
		recordBrokenAudio = as_ [12];
		obstacleUpAudio = as_[13];
		kaLuLuEatEnlarge = as_[14];
		saiXiaoXiEatEnlarge = as_[15];
		aTieDaEatEnlarge = as_[16];
		kaLuLuEatJieli = as_[17];
		saiXiaoXiEatJieli = as_[18];
		aTieDaEatJieli = as_[19];
		kaLuLuEatCommonTool= as_[20];
		saiXiaoXiEatCommonTool = as_[21];
		aTieDaEatCommonTool = as_[22];
		kaLuLuRebirth = as_[23];
		saiXiaoXiRebirth = as_[24];
		aTieDaRebirth = as_[25];
		kaLuLuAccelerator = as_[26];
		saiXiaoXiAccelerator = as_[27];
		aTieDaAccelerator = as_[28];
		kaLuLuCrash = as_[29];
		saiXiaoXiCrash = as_[30];
		aTieDaCtash = as_[31];
		kaLuLuHitDie = as_[32];
		saiXiaoXiHitDie = as_[33];
		aTieDaHitDie = as_[34];
		
		int audioStatus = ServiceFactory.SharedFactory.GetUserInfoService ().GetAudioStutas ();
		int musicStatus = ServiceFactory.SharedFactory.GetUserInfoService ().GetMusicStutas ();
		if (musicStatus == 0) {
			as_ [0].volume = 0;
		}
		// A zero sound setting mutes every source except index 0.
		if (audioStatus == 0) {
			for (int i = 1; i < as_.Length; i++) {
				as_ [i].volume = 0;
			}
		}	
		pauseCenter = NotificationCenter.DefaultCenter;
		pauseCenter.AddObserver (this, NotificationConstant.INGAME_PAUSE_GAME, null);
		pauseCenter.AddObserver (this, NotificationConstant.INGAME_RETURN_GAME, null);



		// These components are added at runtime. speedManager, enlarge, shield, flyaway,
		// levelManager and inGameStats keep references that other methods here call into.
		speedManager = gameObject.AddComponent<SpeedManager> ();
		enlarge = gameObject.AddComponent<Enlarge> ();
		gameObject.AddComponent<DoubleCoinManager> ();
		shield = gameObject.AddComponent<Shield> ();
		gameObject.AddComponent<TunnelSideGameManager> ();
		flyaway = gameObject.AddComponent<ObstacleFlyaway> ();
		gameObject.AddComponent<MagnetManager> ();
		gameObject.AddComponent<ToolParticleActiveManager> ();
		levelManager = gameObject.AddComponent<LevelManager> ();
		gameObject.AddComponent<SwitchLaneParticleForcer> ();
		inGameStats = gameObject.AddComponent<InGameStats> ();
		
		GameObject.Find("Tianguang").transform.parent.gameObject.AddComponent<TianguangHeight>();
		
		jieliSeq = new Sequence ();
		jieliSeq.autoKillOnComplete = false;
		// The sequence scales child 3 to 1.2 over 0.12 s and back to 1 over 0.12 s.
		jieliSeq.Append (HOTween.To (sharedPlayer ().transform.GetChild (3), 0.12f,  new TweenParms ().Prop ("localScale", new Vector3 (1.2f, 1.2f, 1.2f))));
		jieliSeq.Append (HOTween.To (sharedPlayer ().transform.GetChild (3), 0.12f,  new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f))));
		
		gameObject.AddComponent<TailPositionFix> ();
		gameObject.AddComponent<PetPositionFix> ();
		gameObject.AddComponent<ElfPositionFix> ();
	}
	
	/// <summary>
	/// Toggles every camera child except the last one.
	/// </summary>
	private void ShowUnderSeaEffect(){
		for(int i=0; i<Camera.main.transform.childCount-1; i++){
			Camera.main.transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	
	private void HideUnderSeaEffect(){
		for(int i=0; i<Camera.main.transform.childCount-1; i++){
			Camera.main.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void Start ()
	{
		deathRushTotalTime = ServiceFactory.SharedFactory.GetToolService ().GetToolDuration (TOOL_TYPE.DIE_RUSH);
		// The tool duration is divided by 55 to get seconds of death rush; for example, a duration
		// of 110 gives 2 s.
		deathRushTotalTime = deathRushTotalTime / 55;
		speed = normalSpeed;
		leftRightStatus = LeftRightStatus.MIDDLE;
		
		whale = GameObject.Find ("Player/Whale");
		skipScript = gameObject.GetComponent<Skip> ();
		
		if (whale != null) {
			whale.SetActive (false);
		}
		ShowUnderSeaEffect();
	}
	
	/// <summary>
	/// Counts stat "6", shows the effect and, unless enlarge is running, pulses the model. The
	/// multiplier gain is applied two seconds later by OnJieLiOver.
	/// </summary>
	public void OnJieLi ()
	{
		inGameStats.UpdateStats("6", 1f);
		jieliEffect.SetActive (true);
		ParticleHelper.ResetAllParticles (jieliEffect);
		if (enlarge.isEnlarging () == false) {
			jieliSeq.Restart ();
		} 
		StartCoroutine (OnJieLiOver ());
			
	}
	
	/// <summary>
	/// After 2 s, any pending SkillScoreMultiplier is folded in, then 0.5 is added. Example:
	/// multiplier 2 with a pending 0.3 becomes 2.8.
	/// </summary>
	IEnumerator OnJieLiOver ()
	{
		yield return new WaitForSeconds (2f);
		jieliEffect.SetActive (false);
		if(SkillScoreMultiplier != 0)
		{
			currentScoreMultiplier += SkillScoreMultiplier;
			SkillScoreMultiplier = 0;
		}
		 
		currentScoreMultiplier += TEAM_SCORE_MULTIPLIER_DELTA;
		
		UpdatacurrentScoreMultiplier (currentScoreMultiplier);
		
		Debug.LogError ("jieli de  fenshu jiacheng" + currentScoreMultiplier);
	}
	
	/// <summary>
	/// True when the player is inside a top box, above the base height, and held with near-zero
	/// gravity.
	/// </summary>
	public bool IsIllegalFlying ()
	{
		return (topLevelCount > 0 && transform.localPosition.y > heightAboveWaypoint && Mathf.Abs(gravity) < 0.001);
	}
	
	/// <summary>
	/// Drops the top-box count and ground back to the base level and restores normal gravity, so
	/// the player falls.
	/// </summary>
	public void StopIllegalFlying ()
	{
		topLevelCount = 0;		
		gravity = normalGravity;
		currentGroundLevel = heightAboveWaypoint;
	}
	
	/// <summary>
	/// The order of steps matters: dt is computed before the pause check, tweens run before input,
	/// input can start tweens or jumps that the vertical integration then applies in the same
	/// frame, and ground snapping and the camera come after integration.
	/// </summary>
	void Update ()
	{
		if (!inited) {
			return;
		}
		
		// Waits dtBeginSample frames, then averages the next dtTotalSample frame times once and
		// sets dtFixed so this sampling stops.
		if (!dtFixed) {
			if (dtBeginSampleCount < dtBeginSample) {
				dtBeginSampleCount++;
			} else {
				dt = Time.deltaTime;
			}
		} 
		if(dtBeginSampleCount >= dtBeginSample && !dtFixed && dtSampleCount < dtTotalSample) {
			dtSampleCount++;
			avgDt += Time.deltaTime;
			if(dtSampleCount == dtTotalSample) {
				avgDt /= dtSampleCount;
				Debug.Log("avg dt "+avgDt+" avg fps: "+(1f/avgDt));
				float targetDt = 0.02f;
				dt = targetDt*targetDt/avgDt;
				dtFixed = true;
			} 
		} 
		
		// Capping dt at 0.05 s limits how far one slow frame can move the player or advance any
		// timer.
		dt = Time.deltaTime;
		if(dt > 0.05f){
			dt = 0.05f;
		} 
		
		dt = dt*clockScale;	
		
		// A pause, crash death or non-alive state stops everything below, including input and
		// scoring.
		if (!alive || isPause||crashDie)
				return;

		inGameTime += dt;

		// The road follower only advances while the camera follows, no xiang switch tween is
		// running and no intro pause is active; gameTimeElapsed advances under the same
		// conditions.
		if (!isSwitchingToXiang && roadFollower.followCamera.shouldFollowCamera && !introPause) {
			roadFollower.UpdatePosition();
			if(isReadySuperJump){
				// superjumpZPropDelta is subtracted so that the overshoot recorded at the last
				// trigger is not counted again.
				float curProp = roadFollower.getCurrentProportion() - superjumpZPropDelta;
				bool predicted = false;
				// A gap above 0.8 is treated as a wrap across a path boundary. Example: target
				// 0.95, current 0.02 on a path that is neither superJumpPath nor the next one:
				// 1.02 >= 0.95, so the jump fires with a delta of 0.07.
				if(Mathf.Abs(curProp - superjumpZProportion) > 0.8){
					if(superJumpPath == roadFollower.GetNextPathScript() && curProp >= superjumpZProportion+1){
						predicted = true;
						superjumpZPropDelta = curProp - (superjumpZProportion+1);
					}else if(superJumpPath != roadFollower.GetNextPathScript() && superJumpPath != roadFollower.pathScript && curProp+1 >= superjumpZProportion){
						predicted = true;
						superjumpZPropDelta = (curProp+1) - superjumpZProportion;
					}
				}else {
					// Without a wrap, the jump fires only on superJumpPath itself, once the
					// proportion reaches the target.
					if(curProp >= superjumpZProportion && roadFollower.pathScript == superJumpPath ){
						superjumpZPropDelta = curProp - superjumpZProportion;
						predicted = true;
					}
				}
				if(predicted){
					isControl = true;
					fallDie = false;
					Superjump(superJumpHeight, superJumpHalfTime);
					isReadySuperJump = false;
				}
			}
			gameTimeElapsed += dt;
		}
		
		// Once the delay passes 0.2 s, StartActualSlopeDown sets it back to -1.
		if(slopeDownDelayDuration >= 0){
			slopeDownDelayDuration += dt;
			if(slopeDownDelayDuration > 0.2f){
				StartActualSlopeDown();
			}
		}
		
		if(cameraGroundLevelDuration >= 0){
			cameraGroundLevelDuration += dt;
			// Linear proportion. Example: from 6.1 to 3.1 over 0.2 s, after 0.1 s the camera
			// ground is 4.6; from 0.2 s on it stays at 3.1.
			float prop = cameraGroundLevelDuration/cameraGroundLevelTotalTime;
			cameraGroundLevel = cameraGroundLevelStart+(cameraGroundLevelEnd-cameraGroundLevelStart)*prop;
			if(prop >= 1f){
				cameraGroundLevel = cameraGroundLevelEnd;
				Debug.Log("cameraGroundLevel tweened to "+cameraGroundLevel);
				cameraGroundLevelDuration = -1;
			}
		}
		
		if(localYDuration >= 0){
			localYDuration += dt;
			float prop = localYDuration/localYTotalTime;
			// This overrides the y that was just integrated only while the tween runs; later in
			// the frame the vertical step is added on top.
			transform.localPosition = new Vector3(transform.localPosition.x, localYStart+(localYEnd-localYStart)*prop, transform.localPosition.z);
			if(prop >= 1f){
				transform.localPosition = new Vector3(transform.localPosition.x, localYEnd, transform.localPosition.z);
				localYDuration = -1;
			}
		}
		
		if(playerRisingDuration >= 0){
			playerRisingDuration += dt;
			float prop = playerRisingDuration/playerRisingTotalTime;
			// Rising sets the whole local position, x and z included, so lane or finger x is
			// replaced until it finishes.
			transform.localPosition = Vector3.Lerp(playerRisingStart, playerRisingEnd, prop);
			if(prop >= 1f){
				transform.localPosition = playerRisingEnd;
				playerRisingDuration = -1;
				isStop = false;
				isControl = true;
				transform.GetChild(3).gameObject.SetActive(true);
				Debug.Log("name " + roadFollower.pathScript.transform.parent.GetChild(5).GetChild(0).gameObject.name);
				ParticleHelper.ResetAllParticles(roadFollower.pathScript.transform.parent.GetChild(5).GetChild(0).gameObject);
			}
		}
		
		if(leftRightDuration >= 0){
			leftRightDuration += dt;
			float prop = leftRightDuration/leftRightTotalTime;
			PositionX = leftRightXStart+(leftRightXEnd-leftRightXStart)*prop;
			if(prop >= 1f){
				PositionX = leftRightXEnd;
				leftRightDuration = -1;
				// When the turn ends without a bounce, a running slope down ends here, and a slope
				// up that began before entering a top box falls back to normal gravity.
				if(isSlopingUp && !isBouncingFromSide && shouldFallUponLeftRightTurn){
				}else if(isSlopingDown && !isBouncingFromSide && shouldFallUponLeftRightTurn){
					slopeDownOver();
				}else if(!isSlopingUp && slopeUpBeforeEnterTopkeeper){
					Debug.Log("switch to side at the same time before entering top box");
					gravity = normalGravity;
				}
				// Only a finished lane tween makes the new lane the remembered one, so a bounce
				// can later revert to it.
				lastLeftRightStatus = leftRightStatus;
				isAutoTurning = false;
				isBouncingFromSide = false;
				Debug.Log ("set isbouncing to false "+lastLeftRightStatus);
			}
		}
		
		if (camLeftRightDuration >= 0) {
			camLeftRightDuration += dt;
			// The camera waits cameraLeftRightDelay seconds before moving. With a delay of 0.2 and
			// a total of 0.6, it reaches its lane 0.8 s after the turn.
			if(camLeftRightDuration > cameraLeftRightDelay){
				float prop = (camLeftRightDuration-cameraLeftRightDelay)/camLeftRightTotalTime;
				CameraPositionX = camLeftRightXStart+(camLeftRightXEnd-camLeftRightXStart)*prop;
				if(prop >= 1f){
					CameraPositionX = camLeftRightXEnd;
					camLeftRightDuration = -1;
					isCameraBouncingFromSide = false;
				}
			}
		}
		
		// Swim-down ends by itself after swimDownTotalTime; swim-up, superjump or a slope can end
		// it earlier.
		if (swimDownDuration >= 0) {
			swimDownDuration += dt;
			if (swimDownDuration > swimDownTotalTime) {
				EndSwimDown ();
			}
		}
	
		if (deathRushDuration>=0) {
			deathRushDuration+=dt;
			// When the rush ends, 3 s of invincibility are granted right away, after clearing the
			// flag so InvincibleStart starts a fresh timer.
			if (deathRushDuration>=deathRushTotalTime) {
				transform.GetComponent<SpeedManager>().OnDieRushEnd();
				transform.GetComponent<ToolParticleActiveManager>().RecycleRushParticle ();
				dieRushLoopAudio.Stop ();
				deathRushDuration=-1;
				invincibleBuff = false;
				InvincibleStart(3f);
				GameObject PlayingUIPanel=GameObject.Find("PlayingUIPanel");
				PlayingUIPanel.transform.GetChild(11).GetChild(0).gameObject.SetActive(true);
				
			}
 		
		}
		lastCoinEatDuration += dt;
		if(topCoinPitchDuraiton >= 0){
			topCoinPitchDuraiton += dt;
		}
		// Score is only recomputed while no intro is pending and the camera follows.
		if (introType == -1 && alive && roadFollower.followCamera.shouldFollowCamera) {
			UpdateScore ();
		}



		// userInput is reset every frame and then set from at most one touch gesture or arrow key:
		// 0 left, 1 right, 2 up, 3 down.
		userInput = -1;
		bool isMoveMentInput = false;
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			switch (touch.phase) {
			// A tap on the right or left half of the screen, outside any tk2d UI item and while in
			// control, posts a side-click notification.
			case TouchPhase.Began:
				isSwipe = true;
				fingerStartTime = Time.time;
				fingerStartPos = touch.position;
				tk2dUIItem uiItem = tk2dUIManager.Instance.RaycastForUIItem(Input.mousePosition);
				Debug.Log("bbbbbbbbbbbbbb");
				if (uiItem == null) {
					Debug.Log("aaaaaaaaaaaaaaaaaaaaaa");
					if (touch.position.x >= Screen.width / 2 && isControl) {
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_RIGHT);
					} else if (touch.position.x < Screen.width / 2 && isControl) {
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.TOUCH_CLICK_LEFT);
					}
				}
				
				break;
			case TouchPhase.Canceled:
				Debug.Log ("touch cancled");
				isSwipe = false;
				break;
			case TouchPhase.Moved:
				// Only one swipe is accepted per touch: userInputDetected stays set until the
				// Ended phase.
				if (!userInputDetected) {
					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;
					// A swipe must finish within maxSwipeTime and travel more than minSwipeDist
					// pixels; the dominant axis decides the direction, so a diagonal with |x| >
					// |y| is a lane change.
					if (isSwipe && gestureTime < maxSwipeTime && gestureDist>minSwipeDist && downFactorSwitch == false && upFactorSwitch == false) {
						var direction = touch.position - fingerStartPos;
						if (Mathf.Abs (direction.y) < Mathf.Abs (direction.x)) {
							// x shift
							userInput = direction.x < 0 ? 0 : 1;
						} else {
							userInput = direction.y > 0 ? 2 : 3;
						}
						userInputDetected = true;
					} else if (upFactorSwitch == true || downFactorSwitch == true) {
						touchedFingerInput = -1;
						isMoveMentInput = true;
						transform.localPosition = new Vector3 (playerXBackup, transform.localPosition.y, transform.localPosition.z);
					}
				}
				break;
			case TouchPhase.Ended:
				userInputDetected = false;
				break;
			}
		
		}
		
		// Arrow keys override any touch input from the same frame.
		if (Input.GetKeyDown ("left")) {
			userInput = 0;
		} else if (Input.GetKeyDown ("right")) {
			userInput = 1;
		} else if (Input.GetKeyDown ("up")) {
			userInput = 2;
		} else if (Input.GetKeyDown ("down")) {
			userInput = 3;
		}
		
		// If no lane tween is running, the current lane is stored as the one to bounce back to.
		if (userInput == 0 || userInput == 1) {
			if (leftRightDuration < 0) { 
				lastLeftRightStatus = leftRightStatus;
			}
		}
		
		
		
		// With a xiang path pending, a push toward the side already reached (or any side while
		// lanes are frozen) only marks the switch and ends the frame; TransferToXiang does the
		// move.
		if (xiangPath != null && (isControl || introType >= 0) && (userInput == introType || introType == -1) ) {
			if (!hasSwitchedToXiang && userInput == 0 && (freezeLeftRight || leftRightStatus == LeftRightStatus.LEFT) || userInput == 1 && (freezeLeftRight || leftRightStatus == LeftRightStatus.RIGHT)) {
				endIntroIfNecessary();
				hasSwitchedToXiang = true;	
				return;			
			}
		}
		if(userInput == 0){
			Debug.Log("userInput 0 "+introType +" "+leftRightStatus+" "+isControl+" "+introType);
		}
		// Lane changes are one step at a time: from the middle to either side, and from a side
		// only back to the middle. Every branch requires control or an active intro, plus a
		// matching intro type when one is set.
		if (leftRightStatus == LeftRightStatus.MIDDLE && (isControl || introType >= 0)) {
			if (userInput == 0 && (userInput == introType || introType == -1)) {
				turnLeft ();
				endIntroIfNecessary();
			}
			if (userInput == 1 && (userInput == introType || introType == -1)) {
				turnRight ();
				endIntroIfNecessary();
			}
		} else if (leftRightStatus == LeftRightStatus.LEFT && (isControl || introType >= 0)) {
			if (userInput == 1 && (userInput == introType || introType == -1)) {
				turnMiddle ();
				endIntroIfNecessary();
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
			}
		} else if (leftRightStatus == LeftRightStatus.RIGHT && (isControl || introType >= 0)) {
			if (userInput == 0 && (userInput == introType || introType == -1)) {
				turnMiddle ();
				endIntroIfNecessary();
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
			}
		}

		// Swim-down is refused while flying or sloping; SwimDown checks further conditions itself.
		if (downFactorSwitch == false && (isControl || introType >= 0)) {
			if (!isFlight && userInput == 3 && isSlopingUp == false && !isSlopingDown) {
				if (userInput == introType || introType == -1) {
					SwimDown ();
					endIntroIfNecessary();
				}
			}				
		} 
		
		// Swim-up from ground level first ends any swim-down. If the player is above the ground
		// during a swim-down, the else branch still allows ending it and jumping.
		if (upFactorSwitch == false && isInMiddleLayer () && (isControl || introType >= 0) && !isFlight) {
			if (userInput == 2 && (userInput == introType || introType == -1)) {
				if(swimDownDuration != -1){
	       			EndSwimDown ();
				}
				SwimUp ();
				endIntroIfNecessary();
			}
		} else
		if (upFactorSwitch == false && userInput == 2 && swimDownDuration != -1 && (isControl || introType >= 0)) {
			EndSwimDown ();
			SwimUp ();
		}
		
		if(userInput != -1){
			lastUserInput = userInput;
		}
		
		// The fixed step applies only to the vertical physics below; timers elsewhere in this
		// method use dt.
		float localDt = dt;
		if(useFixedDt){
			localDt = fixedDt;
		}
		
		// Semi-implicit Euler step. Example: velocity 10 and gravity -10 with a 0.02 s step give
		// 9.8, then y rises by 0.196.
		velocityY = velocityY + gravity * localDt;
		float localX = transform.localPosition.x;
		// While touchedFingerInput is set, x follows xFingerOffest instead of the lane tween.
		if (touchedFingerInput != -1) {
			localX = xFingerOffest;
		}
		
		slopingVelocityY = roadFollower.speed*slopingVelocityYRatio;
		// While sloping, y moves by the slope speed and velocityY is ignored.
		transform.localPosition = new Vector3 (localX, transform.localPosition.y + ((isSlopingUp || isSlopingDown) ? slopingVelocityY * localDt : velocityY * localDt), transform.localPosition.z);
		
		if (isSlopingUp) {
			// The slope ends when y is within 0.3 of the target or has passed it; the ground is
			// then set to the target and a short lerp snaps y onto it.
			if (Mathf.Abs (transform.localPosition.y - topFloorLevelY) < middleLayerLerpMargin || transform.localPosition.y - topFloorLevelY >= middleLayerLerpMargin) {
				Debug.Log ("slope up end!!!!!!!!!!!!!!!!! " + transform.localPosition.y + " " + topFloorLevelY + " " + transform.position);	
				isSlopingUp = false;
				currentGroundLevel = topFloorLevelY;
				lerpToMiddle ();		
			}
		}
		if (isSlopingDown) {
			if (Mathf.Abs (transform.localPosition.y - topFloorLevelY) < middleLayerLerpMargin || topFloorLevelY-transform.localPosition.y>=middleLayerLerpMargin) {
				Debug.Log ("slope down end!!!!!!!!!!!!!!!!! " + transform.localPosition.y + " " + topFloorLevelY);	
				isSlopingDown = false;
				currentGroundLevel = topFloorLevelY;
				lerpToMiddle ();		
			}
		}
		
		// Player height above the camera ground, clamped at -7 unless falling to death or flying,
		// so the camera does not sink far below a normal drop.
		float localCameraVerticalMovement = transform.localPosition.y-cameraGroundLevel;
		if(localCameraVerticalMovement < -7f && !fallDie && !isFlight) {
			localCameraVerticalMovement = -7f;
		}
		
		if (roadFollower.followCamera != null) {
			float adjustedCameraTargetHeight = -9999;
			// In manual mode the extra camera target height scales with how far the player is
			// between the base height and the height stored when the height was adjusted up; at
			// the stored height the full surplus applies.
			if(manualCameraTargetY){
				Debug.Log("manual mode !!!!!!!!!!!!!!!!! "+cameraTargetHeightSurplusUponAdjustHeightUp+" "+(transform.localPosition.y-heightAboveWaypoint)/(playerLocalYUponAdjustHeightUp-heightAboveWaypoint));
				adjustedCameraTargetHeight = heightAboveWaypoint+roadFollower.followCamera.cameraBaseHeight+cameraTargetHeightSurplusUponAdjustHeightUp*(transform.localPosition.y-heightAboveWaypoint)/(playerLocalYUponAdjustHeightUp-heightAboveWaypoint);
			}else{
				// Example: 2 above the camera ground with a ratio of 0.8 puts the target 2 - 2*0.2
				// = 1.6 above the camera ground plus the base height, so the camera target moves
				// 80% of the jump.
				adjustedCameraTargetHeight = transform.localPosition.y+(roadFollower.followCamera.cameraBaseHeight-localCameraVerticalMovement*(1-roadFollower.followCamera.jumpCameraTargetHeightRatio));
			}
			adjustedCameraTargetHeight += swimDownCameraTargetYOffset;
			cameraTarget.transform.localPosition = new Vector3 (cameraTarget.transform.localPosition.x, adjustedCameraTargetHeight, transform.localPosition.z + roadFollower.followCamera.cameraBaseFront);
			// The camera height moves by the height ratio minus the target ratio times the
			// vertical offset, so with equal ratios it keeps heightBackUp.
			roadFollower.followCamera.height = roadFollower.followCamera.heightBackUp-localCameraVerticalMovement*roadFollower.followCamera.jumpCameraTargetHeightRatio+localCameraVerticalMovement*(roadFollower.followCamera.jumpCameraHeightRatio);
			roadFollower.followCamera.height += swimDownCameraHeightOffset;
		}else{
			Debug.Log("road follower follow camera is NULL");
		}
		// A local-y tween is dropped once the player sinks more than 0.3 below the ground, unless
		// falling to death.
		if(localYDuration >= 0f){
			if(transform.localPosition.y < currentGroundLevel - middleLayerLerpMargin && !fallDie){
				localYDuration = -1f;
			}
		}
		// Landing starts once the player is below the ground and not rising; fall death only lands
		// if the jump came from the autopilot.
		if (!isSlopingDown && constraintTime<0) {
			if (transform.localPosition.y < currentGroundLevel && (!fallDie || isJumpingByAutoPilot)) {
				if (velocityY <= 0f) {
					lerpToMiddle ();
				}
			}
		}
		// The landing lerp does not run during a slope up, which drives y itself.
		if (constraintTime >= 0 && !isSlopingUp) {
			constraintLerp ();
		}
		if (transform.localPosition.y >= HEIGHT_UP && upFactorSwitch) {
			transform.localPosition = new Vector3 (transform.localPosition.x, HEIGHT_UP, transform.localPosition.z);
		}
		if (transform.localPosition.y <= HEIGHT_DOWN && downFactorSwitch) {
			transform.localPosition = new Vector3 (transform.localPosition.x, HEIGHT_DOWN, transform.localPosition.z);
		}
		if (invincibleBuff) {
			invinciblePassedTime += dt;			
			if (invinciblePassedTime >= invincibleTotalTime) {
				EndInviceble ();		
			}
		}

		if (skipReady) {
			skipScript.UpdateSkip ();
		}
		
		// Distance is road speed times the scaled dt, which also feeds the meters stat and the
		// 1000-unit notifications.
		float distOffset = dt * roadFollower.speed;
		totalDist += distOffset;
		inGameStats.UpdateStats(TaskService.TARGET_TYPE_GAME_METERS, distOffset);
		
		
		if(isFlight){
			isdofly = true;
			// Flight time uses unscaled Time.deltaTime and reports one second to the time stat
			// each time it passes 1 s. The same frame distance is added to the meters stat again
			// while flying.
			flighttime+=Time.deltaTime;
			if(flighttime > 1f)
			{
				inGameStats.UpdateStats(TaskService.TARGET_TYPE_TIME, 1f);
				flighttime = 0f;
			}
			inGameStats.UpdateStats(TaskService.TARGET_TYPE_GAME_METERS, distOffset);
		}else if(isdofly){
			flighttime = 0;
			isdofly = false;
			ServiceFactory.SharedFactory.GetTaskService().ResetOneTimeConditionTask();
		}
		
		starttonow += Time.deltaTime;
		if(starttonow > 1f)
		{
			inGameStats.UpdateStats(TaskService.TARGET_TYPE_TIME, starttonow);
			starttonow = 0f;
		}
		// Only one notification fires per frame, even if totalDist jumped across more than one
		// interval.
		if(totalDist >= nextDistance){
			nextDistance += DISTANCE_INTERVAL;
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_NEW_DISTANCE_REACHED);
		}
		
		if(justReturnedToRoad){
			justReturnedFrameCount++;
			if(justReturnedFrameCount > 4){
				justReturnedToRoad = false;
			}
		}
		
		if(Mathf.Abs(velocityY) < 0.001){
			yFreezeDuration += dt;
		}
		// After more than 0.05 s of accumulated still frames, with no camera-ground tween running,
		// not just off a top and not flying, the camera ground is eased to the current ground over
		// 0.2 s.
		if(yFreezeDuration > 0.05f && cameraGroundLevelDuration < 0 && !justExitTop && !isFlight){
			yFreezeDuration = 0f;
			if(Mathf.Abs(currentGroundLevel - cameraGroundLevel) > 0.001){
				Debug.Log("tween camera ground "+currentGroundLevel+" "+cameraGroundLevel);
				startTweenCameraGroundLevel(currentGroundLevel, 0.2f);
			}
		}
		
		if(fallDie){
			// A fall death completes once y drops below -6 while the camera follows. Die receives
			// a null obstacle, and with fallDie set, its enlarge branch that reads the obstacle is
			// skipped.
			if(transform.localPosition.y < -6f && roadFollower.followCamera.shouldFollowCamera){
				Die(null, false);
			}
		}
	}

		/// <summary>
		/// Stops the buff and posts the end-blink notification; a later InvincibleStart begins from
		/// a zero elapsed time.
		/// </summary>
		public void EndInviceble ()
		{
				Debug.Log ("invincibleBuff=====false  END");
				invincibleBuff = false;				
				invinciblePassedTime = 0;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_END_BLINK);
		}
	
		public bool isInvincible ()
		{
				return invincibleBuff;
		}
		
		float fallFromY;
		
		/// <summary>
		/// Ignored while invincible. It records fromY so that RebirthFromDeath can put the player
		/// back there.
		/// </summary>
		public void fallDown (float fromY)
		{
				Debug.Log ("fall down");
				if (invincibleBuff) {
						return;
				}
				fallFromY = fromY;
				
				// A fall only starts pulling if the player was held at a level. Gravity scales
				// with speed: at speed 25 it is 2.5 * -10 = -25; at 50 it is -50.
				if(gravity == 0){
					Debug.Log ("fall down gravity");
					velocityY = 0;
					gravity = 2.5f * normalGravity * (1f + (roadFollower.speed - 25f)/25f);
				}
				if (!enlargeInvincible) {
						isControl = false;
				}
				fallDie = true;
		}
		


		public void ResetInGameTime ()
		{
				inGameTime = 0;
		}

		bool justSlopeUp = false;
		bool slopeUpBeforeEnterTopkeeper = false;
		/// <summary>
		/// -1 or less means no landing lerp is running; lerpToMiddle sets it to 0.1 s.
		/// </summary>
		float constraintTime;
		float localYStart = 0, localYEnd = 0, localYTotalTime = 0;
		bool isHeightUp = false;
		bool isHeightDown = false;
		bool isSlopingUp = false;
		bool isSlopingDown = false;
		bool shouldFallUponLeftRightTurn = false;
		float slopingVelocityY;
		/// <summary>
		/// -1 when idle, as with the other tween timers.
		/// </summary>
		float localYDuration = -1;

		/// <summary>
		/// Starts a 0.1 s lerp from the current y to currentGroundLevel and holds the player there
		/// with zero gravity and velocity. Flying skips it entirely.
		/// </summary>
		void lerpToMiddle ()
		{
				if (isFlight) {
						return;
				}
				Debug.Log ("lerpToMiddlelevel=" + currentGroundLevel + " " + transform.position);

				float endY = currentGroundLevel;
				constraintLerpStartY = transform.localPosition.y;
				float dy = Mathf.Abs (endY - transform.localPosition.y);
				constraintTime = 0.1f;


				gravity = 0;
				velocityY = 0;
				// Landing after a superjump eases the camera jump ratios back to the stored values
				// over 0.6 s.
				if (isSuperjumping && !isReadySuperJump) {
						HOTween.To (roadFollower.followCamera, 0.6f, new TweenParms().Prop ("jumpCameraTargetHeightRatio", jumpCameraTargetHeightRatioBackup));
						HOTween.To (roadFollower.followCamera, 0.6f, new TweenParms().Prop ("jumpCameraHeightRatio", jumpCameraHeightRatioBackup));
						isSuperjumping = false;
				}
				isJumpingByAutoPilot = false;
				justExitTop = false;
				// A pending camera-ground change is dropped on landing unless the player is still
				// inside the trigger that requested it.
				if(!isInChangeCameraGroundTrigger && shouldChangeCameraGround){
					shouldChangeCameraGround = false;
				}
		}

		/// <summary>
		/// Refused while sloping up. Clearing constraintTime stops a running landing lerp so it
		/// cannot pull the jump back down.
		/// </summary>
		public void SwimUp ()
		{
				Debug.Log ("enter swim up");
				if (isSlopingUp) {
						Debug.Log ("sloping no jump");
						return;
				}
				constraintTime = -1;
				smallJump.Play ();
				gravity = normalGravity;
				velocityY = swimUpVelocityY;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWIMUP);
				// A pending camera-ground change is applied at take-off rather than on landing.
				if(shouldChangeCameraGround){
					Debug.Log("change cameraground upon swim up: "+nextGroundLevel);
					shouldChangeCameraGround = false;
					startTweenCameraGroundLevel(nextGroundLevel, 0.2f);
				}

				sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_JUMP, 1f);
		}
		
		public bool isJumpingByAutoPilot = false;

		/// <summary>
		/// Arms a superjump for Update to trigger once the road proportion on mySuperjumpPath
		/// reaches mySuperjumpZProportion. myPointPosition is stored.
		/// </summary>
		public void ReadyToSuperJump (float mySuperJumpHeight, float mySuperJumpTime, Vector3 myPointPosition,float mySuperjumpZProportion,Path mySuperjumpPath)
		{
				superJumpHeight = mySuperJumpHeight;
				superJumpHalfTime = mySuperJumpTime;
				superJumpPosition = myPointPosition;
				superjumpZProportion = mySuperjumpZProportion;
				superJumpPath = mySuperjumpPath;			
				isReadySuperJump = true;
				Debug.Log ("ReadyToSuperJump superJumpHeight=" + mySuperJumpHeight + " superJumpHalfTime" + mySuperJumpTime);

		}
	/// <summary>
	/// Proportion along superJumpPath where Update fires the armed superjump.
	/// </summary>
	float superjumpZProportion;
	Path superJumpPath;
	/// <summary>
	/// Overshoot past the target at trigger time; startFixedDt and endFixedDt reset it.
	/// </summary>
	float superjumpZPropDelta = 0f;
	
	public void Superjump (float mySuperJumpHeight, float mySuperJumpTime)
	{
		Debug.Log ("suuuuuuuuuuuuuuuuuuuuuuper in "+swimDownDuration+ "position = "+ transform.position+" "+mySuperJumpHeight);
		// A running swim-down is ended first so its tween and collider offset do not fight the
		// jump.
		if(swimDownDuration >= 0f){
			EndSwimDown();
			Debug.Log("end swimdown "+swimDownDuration);
		}
		Debug.Log ("superjump height "+mySuperJumpHeight+"          time "+mySuperJumpTime+" "+transform.localPosition.y);
		// This value is the acceleration (-2h/t²) and the next one is the
		// launch speed. For example h=10, t=1 gives gravity -20 and launch speed 20.
		float superJumpGravity = -2 * mySuperJumpHeight / (mySuperJumpTime * mySuperJumpTime);

		float superJumpVelocityY = -superJumpGravity * mySuperJumpTime;
		gravity = superJumpGravity;
		if(gravity > 0){
			Debug.LogError("gravity "+gravity+" "+mySuperJumpHeight+" "+mySuperJumpTime);
		}
		velocityY = superJumpVelocityY;
		Debug.Log ("gravity="+gravity+" velocityY="+velocityY);
		// The current camera jump ratios are stored and then raised to 0.8 for the jump;
		// lerpToMiddle eases them back on landing.
		jumpCameraTargetHeightRatioBackup = roadFollower.followCamera.jumpCameraTargetHeightRatio;
		jumpCameraHeightRatioBackup = roadFollower.followCamera.jumpCameraHeightRatio;
		roadFollower.followCamera.jumpCameraTargetHeightRatio = 0.8f;
		roadFollower.followCamera.jumpCameraHeightRatio = 0.8f;
		if(shouldChangeCameraGround){
			shouldChangeCameraGround = false;
			startTweenCameraGroundLevel(nextGroundLevel, 0.2f);
		}
		isSuperjumping = true;
	}

	/// <summary>
	/// Refused while sloping, away from the under-sea road follower, during an autopilot jump, or
	/// when swimming down is disabled. While enlarge is not running, the collider is moved to
	/// swimDownHeight.
	/// </summary>
	private void SwimDown ()
	{
			Debug.Log ("enter swim down");
			if (isSlopingUp || isSlopingDown) {
					Debug.Log ("sloping when swim down");
					return;
			}
			if(!roadFollower.Equals(underRoadFollower)){
				return;
			}
			if(isJumpingByAutoPilot){
				return;
			}
			if (!enlarge.isEnlarging () && canSwimDown) {
					playerCollider.transform.localPosition = new Vector3 (playerCollider.transform.localPosition.x, swimDownHeight, playerCollider.transform.localPosition.z);
			}
			if (!canSwimDown) {
					Debug.Log ("can't swim down when swim down");
					return;
			}
			swimDownDuration = 0f;
			velocityY = 0.0f;
			gravity = 0.0f;
			// The drop time grows with height. Example: 2 above the ground gives 0.02 * 3 = 0.06
			// s.
			startTweenLocalY(currentGroundLevel, 0.02f*(transform.localPosition.y-currentGroundLevel+1));
			HOTween.To (this, swimDownTransitionTime, new TweenParms().Prop ("swimDownCameraTargetYOffset", swimDownCameraTargetY));
			HOTween.To (this, swimDownTransitionTime, new TweenParms().Prop ("swimDownCameraHeightOffset", swimDownCameraHeight));
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWIMDOWN_START);		
			
	}
		

		/// <summary>
		/// Eases both camera offsets back to 0, stops the swim-down and local-y timers, and moves
		/// the collider to its fixed non-swim-down local y.
		/// </summary>
		private void EndSwimDown ()
		{
				Debug.Log ("end swim down");
				HOTween.To (this, swimDownTransitionTime, new TweenParms().Prop ("swimDownCameraTargetYOffset", 0));
				HOTween.To (this, swimDownTransitionTime, new TweenParms().Prop ("swimDownCameraHeightOffset", 0));
				swimDownDuration = -1;
				localYDuration = -1;
				playerCollider.transform.localPosition = new Vector3 (playerCollider.transform.localPosition.x, 0.02845287f, playerCollider.transform.localPosition.z);				
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWIMDOWN_END);
				justExitTop = false;

		}
		
		bool canSwimDown = true;

		/// <summary>
		/// Counts as ground level while a landing lerp runs, or when within 0.101 of the ground;
		/// swim-up from the ground requires this.
		/// </summary>
		bool isInMiddleLayer ()
		{
				return constraintTime >= 0 || Mathf.Abs (transform.localPosition.y - currentGroundLevel) <= middleLayerMargin + 0.1f;
		}
	
		bool isOnTop ()
		{
				return false;
		}
	
	/// <summary>
	/// Restarts the timer even if already invincible, so a shorter new time can cut a longer one
	/// short.
	/// </summary>
	public void InvincibleStart (float totalTime)
	{
		invinciblePassedTime = 0;
		invincibleBuff = true;
		invincibleTotalTime = totalTime;
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_START_BLINK);
	}

	public void RelivePointRestart (GameObject trasformPostion)
	{
		GameObject tempObject = transform.parent.GetChild(4).GetChild(1).GetComponent<ObstacleManager>().GetNearliestRelivePoint (trasformPostion);
	}

	/// <summary>
	/// Reapplies the current multiplier so the KPI and UI update, and shows a pooled effect under
	/// child 4 for 0.5 s.
	/// </summary>
	public void StartScoreMultiplierBonus ()
	{
		UpdatacurrentScoreMultiplier (currentScoreMultiplier);
		GameObject tempObjectChidaojuEffect = ObjectPool.DefaultObjectPool.GetObjectFromPool ("particles/chidaoju", null, null);
		tempObjectChidaojuEffect.transform.parent = sharedPlayer ().transform.GetChild (4);
		tempObjectChidaojuEffect.transform.localScale = Vector3.one;
		tempObjectChidaojuEffect.transform.localPosition = Vector3.zero;
		tempObjectChidaojuEffect.transform.localRotation = Quaternion.identity;
		ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay (tempObjectChidaojuEffect, 0.5f);
	}

	/// <summary>
	/// Invincibility lasts exactly as long as the rush; when Update ends the rush, it grants 3 more
	/// seconds.
	/// </summary>
	public void DeathRush ()
	{
		transform.GetComponent<ToolParticleActiveManager>().CreateRushParticle ();
		transform.GetComponent<SpeedManager> ().OnDieRush ();
		deathRushDuration = 0;
		InvincibleStart (deathRushTotalTime);
		dieRushAudio.Play ();
		dieRushLoopAudio.Play ();
	}

	public void FlashStart ()
	{
		flashBuff = true;
		flashPassedTime = 0f;
	}

		public void WhaleStart ()
		{
				whaleBuff = true;
				startFly = false;
				Debug.Log ("Get whale123!");
		}

		/// <summary>
		/// Control stays off while the skip runs; Update calls UpdateSkip every frame while
		/// skipReady is set.
		/// </summary>
		public void SkipStart ()
		{
				skipScript.StartSkip ();
				isControl = false;
		
				skipReady = true;
		}

		public void MagnetStart ()
		{
		}

		/// <summary>
		/// After 0.8 s of pause, control returns. The player is moved to the xiang path when one is
		/// pending and the current path is missing or lane-frozen; otherwise to autoTurnerGivenPos
		/// when one is given.
		/// </summary>
		IEnumerator ResumeAfterShieldCrash(){
			yield return new WaitForSeconds(0.8f);
			isPause = false;
			Debug.Log("resume after shield crash");
			fallDie = false;
			isControl = true;
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_REBIRTH);
			if(xiangPath != null && (roadFollower.pathScript == null || roadFollower.pathScript.freezeLeftRight)){
				rebirthSwitchingToXiang = true;
				Debug.Log("transfer to xiang from rebirth");
				TransferToXiang();
			}else if(autoTurnerGivenPos != -2){
				Debug.Log("rebirth put on lane");
				AutoTurner.PutOnCorrectLane(autoTurnerGivenPos);
			}
		}
		
		bool rebirthChangeLane = false;

		/// <summary>
		/// Steps in order: invincibility ignores the hit; enlarge knocks the obstacle away; guide
		/// steps 0 and 1 ignore it; a shield absorbs it; an active UI child blocks it; otherwise
		/// the death sequence runs.
		/// </summary>
		public void Die (GameObject obstacle, bool _rebirthChangeLane)
		{
				Debug.Log ("enter die "+invincibleBuff);
				if(invincibleBuff){
					return;
				}
				if(enlargeInvincible && !fallDie){
					if(isJumpingByAutoPilot){
						Debug.Log("don't fly away because of isJumpingByAutoPilot");
						return;
					}
					// The obstacle's topmost ancestor is the unit that flies away; its road
					// follower is disabled first, and a root named "road-split" is never flown
					// away.
					Transform root = obstacle.transform;
					while(root.parent != null){
						root = root.transform.parent;
					}
					if(root.GetComponentInChildren<RoadFollower>() != null){
						root.GetComponentInChildren<RoadFollower>().enabled = false;
					}
					if(!root.gameObject.name.Equals("road-split")){
						flyaway.Flyaway(root.gameObject);
					}
					return;
				}
				if(ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 0 || ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 1){
					return;
				}
				// A shield absorbs one hit: it pauses the game and resumes it 0.8 s later through
				// ResumeAfterShieldCrash.
				if(inShield){
					
					inShield = false;
					
					shield.OnShieldCrashed();
					isPause = true;
					StartCoroutine(ResumeAfterShieldCrash());
					return;
				}
				GameObject playingUI = GameObject.Find ("PlayingUI");
				if(playingUI.transform.GetChild(0).GetChild(0).GetChild(7).GetChild(0).gameObject.activeSelf){
					return;
				}
				NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_KILL_ALL_TOOLS);
				hasSwitchedToXiang = false;
				GameObject tempObjectJuesexuanyun = ObjectPool.DefaultObjectPool.GetObjectFromPool ("particles/juesexuanyun", null, null);
				tempObjectJuesexuanyun.transform.parent = transform;
				tempObjectJuesexuanyun.transform.localPosition = new Vector3 (0, 0, -1);
				tempObjectJuesexuanyun.transform.localRotation = Quaternion.identity;
				ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay (tempObjectJuesexuanyun, 2f);
				inDieAnimation = true;
				rebirthChangeLane = _rebirthChangeLane;
				// crashDie stops Update; the camera stops following so the death animations can
				// move it.
				crashDie = true;
				isControl = false;
				roadFollower.followCamera.shouldFollowCamera = false;
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_EXPRESSION_DIE);
				GetComponent<MagnetManager> ().KillMagnet ();
				GetComponent<DoubleCoinManager> ().KillDoubleCoin ();
				if (!fallDie) {
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_DIE);
						// The crash camera animation depends on lane: x at or left of WIDTH_LEFT/2
						// plays the left one, at or right of WIDTH_RIGHT/2 the right one,
						// otherwise the middle one.
						if (transform.localPosition.x <= WIDTH_LEFT / 2) {
								Camera.main.GetComponent<Animation>().Play("playerCrashDieCameraLeft");
						} else if (transform.localPosition.x >= WIDTH_RIGHT / 2) {
							Camera.main.GetComponent<Animation>().Play("playerCrashDieCameraRight");
						} else {
							Camera.main.GetComponent<Animation>().Play("playerCrashDieCameraMiddle");
						}
						int mainCharacterId = ServiceFactory.SharedFactory.GetLineUpService().GetLineUpFirstPostionCharacterId();
						// The hit sound is chosen by the first lineup character id; any id other
						// than 103, 102 or 104 plays none.
						if (mainCharacterId == 103) {
							sharedPlayer().kaLuLuHitDie.Play();
						} else if (mainCharacterId == 102) {
							sharedPlayer().saiXiaoXiHitDie.Play();
						} else if (mainCharacterId == 104) {
							sharedPlayer().aTieDaHitDie.Play();
						}
						// After a crash, the player settles onto the ground over 0.5 s.
						HOTween.To (_sharedPlayer.transform, 0.5f, new TweenParms (). Prop ("localPosition", new Vector3 (_sharedPlayer.transform.localPosition.x, currentGroundLevel, _sharedPlayer.transform.localPosition.z)));
						
				} else {
					Debug.Log("fall die");
					Camera.main.GetComponent<Animation>().Play("playerFallDieCamera");
				}
				GameObject GhostContainer = GameObject.Find ("GhostContainer");
				// The first ghost child is switched off and on again to restart it.
				GhostContainer.transform.GetChild(0).gameObject.SetActive(false);
				GhostContainer.transform.GetChild(0).gameObject.SetActive(true);
				// Relative yoyo of 0.05 on x, looping forever, until RebirthFromDeath kills it.
				momoTweener=HOTween.To (transform.parent, 1f, new TweenParms ().Prop ("position", new Vector3 (0.05f, 0, 0), true).Loops (-1, LoopType.Yoyo));

				int gameMode = ServiceFactory.SharedFactory.GetGameModeService ().GetCurrentGameMode ();
				// Game mode 4 goes straight to the challenge defeat page, and guide steps 10 or 11
				// become 11 with one challenge ball added. Other modes show the rebirth page after
				// the camera animation.
				if (gameMode == 4) {
					PreviewLabs.PlayerPrefs.Flush();
					NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_REBIRTH_PAGE_HIDE);
					NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CHALLENGE_DEFEAT_PAGE_SHOW);
					if(ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 10 || ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 11){
						ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(11);
					ServiceFactory.SharedFactory.GetUserInfoService().AddChallengeBallCount(1);
					}
				} else {
						StartCoroutine (finishDieAnimation ());
				}
				
				if(ServiceFactory.SharedFactory.GetTailService().GetUsedTail()!=null)
				{
					sharedPlayer ().transform.GetChild (3).FindChild("tailContainer").gameObject.SetActive (false);
				}
				// Reports a "dead" event with the current level from levelManager.
				Dictionary<string, object> die = new Dictionary<string, object> ();
				die ["current level"] = levelManager.GetCurrentLevel ();
				TalkingDataGA.OnEvent ("dead", die);
		}

		/// <summary>
		/// Lifts the camera parent 0.3 along the player parent's up over 1 s, then starts the
		/// endless bob; the rebirth page follows 1.8 s after the start.
		/// </summary>
		IEnumerator finishDieAnimation ()
		{
				yield return new WaitForSeconds (0);
				HOTween.To (Camera.main.transform.parent, 1f, new TweenParms ().Prop ("position", sharedPlayer ().transform.parent.up.normalized * 0.3f, true).OnComplete(LoopCameraUpDown));
				yield return new WaitForSeconds (1f);
				StartCoroutine (GotoRebirthPage ());
		

		}

	IEnumerator GotoRebirthPage ()
	{

		yield return new WaitForSeconds (0.8f);
		// The pause notification is posted before the rebirth page is shown.
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_PAUSE_GAME);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_REBIRTH_PAGE_SHOW);

	}
		
	Tweener cameraUpDownTween;

	private void LoopCameraUpDown ()
	{

		// Moves down 0.6 over 2 s as a relative yoyo, so it bobs between the lifted and lowered
		// positions.
		cameraUpDownTween = HOTween.To (Camera.main.transform.parent, 2f, new TweenParms ().Prop ("position", sharedPlayer ().transform.parent.up.normalized * -0.3f * 2, true).Loops (-1, LoopType.Yoyo));


	}

	public bool isUseGradeUp = false;

		/// <summary>
		/// Each bonus is truncated separately. Example: 100 coins with 20 in flight at 0.5, 10
		/// while enlarged at 0.2 and 8 doubled at 0.25 gives 100 + 10 + 2 + 2 = 114.
		/// </summary>
		public void SetGetCoinInGame ()
		{
				var us = ServiceFactory.SharedFactory.GetUserInfoService ();
				us.SetLatestCoinGain (coin + (int)(coinGetInFligth * ServiceFactory.SharedFactory.GetSkillService().GetFligthStatusCoinGetAddPercent())
					+ (int)(enlargeGetCoins * ServiceFactory.SharedFactory.GetSkillService().GetEnlargeCoinExtraIncrease())
						+ (int)(doubleCoinGetCoins * ServiceFactory.SharedFactory.GetSkillService().GetDoubleCoinExtraPercent()));
				
		}

		/// <summary>
		/// Stores the run's results: coins with bonuses, score, distance and multiplier. It clears
		/// the bonus counters and opens the result screen outside game mode 4.
		/// </summary>
		public void ActualDie ()
		{
				alive = false;
				SetGetCoinInGame ();
				
				var duration = ServiceFactory.SharedFactory.GetToolService ().GetToolDuration (TOOL_TYPE.SCORE_MULTIPLIER_UP);
				var us = ServiceFactory.SharedFactory.GetUserInfoService ();
				
				// With grade-up in use, the score is scaled by duration/10 + 1; a duration of 5
				// gives 1.5x.
				if (isUseGradeUp) {
						us.SetLatestScore ((int) (score * ((duration / 10) + 1)));
				} else {
						us.SetLatestScore ((int) (score));
				}
				coinGetInFligth = 0;
				doubleCoinGetCoins = 0;
				enlargeGetCoins = 0;
				us.SetLatestDist ((int)totalDist);
				us.SetLatestInGameScoreMultiplier (currentScoreMultiplier);
				
				ServiceFactory.SharedFactory.GetTaskService ().OnKPIChanged (TaskService.TARGET_TYPE_SCORE, (int)score);
				
				int gameMode = ServiceFactory.SharedFactory.GetGameModeService ().GetCurrentGameMode ();
				if (gameMode == 4) {
					
				} else {
						GameObject.Find ("ResultControl").GetComponent<SeerResultControl> ().enabled = true;
				}
				PreviewLabs.PlayerPrefs.Flush ();
		}
		
		/// <summary>
		/// Example: 500 distance, 20 coins and multiplier 1.5 give (500 + 160) * 1.5 = 990, plus
		/// task-skill points.
		/// </summary>
		public void UpdateScore ()
		{
				score = ((totalDist + coin * 8) * currentScoreMultiplier) + scoreFromTaskSkills;
		}

	public float currentScoreMultiplier;

	/// <summary>
	/// Besides storing the value, it reports it truncated to int to the task KPI and posts the UI
	/// notification.
	/// </summary>
	private void UpdatacurrentScoreMultiplier (float ScoreMultiplier)
	{
		currentScoreMultiplier = ScoreMultiplier;

		
		ServiceFactory.SharedFactory.GetTaskService ().OnKPIChanged (TaskService.TARGET_TYPE_SCORE_ADDITION, (int)currentScoreMultiplier);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_SCORE_MULTIPLIER_CONTROLLER);

	}
	/// <summary>
	/// addType adds flat points to the score; otherwise num is added to scoreUpPercent.
	/// </summary>
	public void UpdataScoreFromTaskSkill (float num, bool addType)
	{
		if (addType) {
			scoreFromTaskSkills += num;
		} else {
			scoreUpPercent += num;
		}
	}

	public void UpdataCoinFromTaskSkill (float num)
	{

		coin += (int)num;
		Debug.LogError ("zllget" + num + "        " + coin);
	}


	public int extraExpInSkills = 0;
	
	public void UpdataExtraExp (int number){
		extraExpInSkills += number;
		Debug.LogError ("zlltestExp  " + number);
	}
	
	public void ResetExtraExp(){
		extraExpInSkills = 0;
	}

	/// <summary>
	/// Example: 100 coins with percent 0.15 gain 15; the gain is truncated, so 5 coins at 0.1 gain
	/// 0.
	/// </summary>
	public void UpdataCoinWithPercent (float percent)
	{
		coin += (int)(coin * percent);
	}

	public float SkillScoreMultiplier = 0;

	/// <summary>
	/// For the jieli case, the gain is held in SkillScoreMultiplier until OnJieLiOver; otherwise it
	/// is applied now. A percent gain scales with the current value, so 0.2 on a multiplier of 2
	/// adds 0.4, and the UI label shows "x" with num to one decimal.
	/// </summary>
	public void UpdataCurrentScoreMultiplier (float num, bool addType, bool isJieLi)
	{

		if (isJieLi) {
			if (addType) {
				SkillScoreMultiplier += num;
			} else
				SkillScoreMultiplier += num * currentScoreMultiplier;
		} else {
			if (addType) {
				currentScoreMultiplier += num;
			} else
				currentScoreMultiplier += num * currentScoreMultiplier;
			GameObject PaishouBomb_Controller = GameObject.Find ("paishoubomb_controller");

			PaishouBomb_Controller.transform.GetChild (0).gameObject.SetActive (false);
			PaishouBomb_Controller.transform.GetChild (0).gameObject.SetActive (true);
			PaishouBomb_Controller.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).gameObject.transform.GetComponent<UILabel>().text = "x" + num.ToString ("f1");
			
			UpdatacurrentScoreMultiplier (currentScoreMultiplier);
		}
		Debug.LogError ("jieli de renwu fenshu jiacheng" + currentScoreMultiplier);
	}

	/// <summary>
	/// Coin pitch climbs with each coin eaten within 2 s of the last, up to step 12. After 0.15 s
	/// at the top it restarts from 0.
	/// </summary>
	public void UpdateCoin ()
	{
		if (lastCoinEatDuration > 2f) {
			coinEatCount = 0;
		}
		lastCoinEatDuration = 0f;
		if(topCoinPitchDuraiton > 0.15f){
			coinEatCount = 0;
			topCoinPitchDuraiton = -1;
		}
		if (coinEatCount > 12) {
			coinEatCount = 12;
			topCoinPitchDuraiton = 0;
		}
		coinAudio.pitch = PitchCalculator.calculatePitch (coinEatCount) * 0.8f;
		coinEatCount++;
		// coinMultiplier coins are added per pickup; only a multiplier of exactly 2 counts toward
		// doubleCoinGetCoins.
		coin += coinMultiplier;
		if (coinMultiplier == 2) {
			doubleCoinGetCoins += coinMultiplier;
		}
		inGameStats.UpdateStats(TaskService.TARGET_TYPE_COLLECT_COIN, coinMultiplier);
		coinAudio.Play ();
		GameObject tempObject = ObjectPool.DefaultObjectPool.GetObjectFromPool ("coinEffect", null, null);
		tempObject.transform.parent = transform.GetChild (3).GetChild (0).GetChild (0).GetChild (2);
		tempObject.transform.localPosition = Vector3.zero;
		tempObject.transform.localRotation = Quaternion.identity;
		ParticleSystem p = tempObject.transform.GetChild (0).gameObject.GetComponent<ParticleSystem> ();
		p.Play ();
		if (isFlight) {
			coinGetInFligth += coinMultiplier;
		}
		if (enlarge.isEnlarging ( )) {
			enlargeGetCoins += coinMultiplier;
		}
		StartCoroutine (returnCoin (tempObject));
	}
	
		/// <summary>
		/// The pooled coin effect returns to the pool after 0.5 s.
		/// </summary>
		IEnumerator returnCoin (GameObject coinEffect)
		{
				yield return new WaitForSeconds (0.5f);

				ObjectPool.DefaultObjectPool.returnObjectToPool (coinEffect);
		}

		public int coin;
		
		public int coinGetInFligth = 0;
		
		public int doubleCoinGetCoins = 0;
		
		public int enlargeGetCoins = 0;
		
		public bool coinCreateSwitch = true;

		public int coinMultiplier = 1;

		public float scoreUpPercent = 1;

		public bool isPause;

		private NotificationCenter pauseCenter;
		
		private NotificationCenter deleteRoadCenter;
		
		public GameObject summary;
		
		GameObject flashGameObject;

		/// <summary>
		/// The under-sea follower set in Init; isBelowSea compares the active follower with it.
		/// </summary>
		RoadFollower underRoadFollower;
		RoadFollower seaRoadFollower;

		/// <summary>
		/// The active follower, swapped by TransmitToSea and TransmitToRoad; movement, speed and
		/// camera all read it.
		/// </summary>
		public RoadFollower roadFollower;

		public GameObject cameraTarget;

		/// <summary>
		/// Only cleared when a landing lerp ends in constraintLerp.
		/// </summary>
		private bool manualCameraTargetY = false;
		float playerLocalYUponAdjustHeightUp;
		float cameraTargetHeightSurplusUponAdjustHeightUp;

		public float cameraLeftRightDelay = 0.2f;
		public float leftRightSpeed = 0.6f;
		public float swimDownTotalTime = 2f;
		/// <summary>
		/// -1 when not swimming down; otherwise the seconds since SwimDown.
		/// </summary>
		private float swimDownDuration = -1f;
		public float swimDownTransitionTime = 0.2f;
		public float swimDownHeight = -1;
		public float maxSwipeTime = 0.3f;
		public float minSwipeDist = 10f;

		/// <summary>
		/// Blocks player and intro lane changes; the autoTurn methods lift it for their own turn
		/// and restore it.
		/// </summary>
		private bool freezeLeftRight = false;
		public bool whaleBuff = false;
		public bool flashBuff = false;
		public float flashPassedTime = 0;
		public bool onLeftTwoLanePath = false;


		/// <summary>
		/// -1 means x follows lane tweens; a swipe during an up or down factor switch sets it to -1
		/// and resets x to playerXBackup.
		/// </summary>
		private int touchedFingerInput = -1;


		void MotificationDelete ()
		{
			
			deleteRoadCenter.PostNotification (this, "DeleteRoad", null);
		}

		/// <summary>
		/// Undoes the death state. A fall death puts the player back at fallFromY, or at
		/// nextGroundLevel when a camera-ground change is pending. A crash death resets the model
		/// and camera and may move to the given lane or the xiang path.
		/// </summary>
		void RebirthFromDeath ()
		{
			if(ServiceFactory.SharedFactory.GetTailService().GetUsedTail()!=null)
			{
			
				sharedPlayer ().transform.GetChild (3).FindChild("tailContainer").gameObject.SetActive (true);
			}
			momoTweener.Kill ();
			inDieAnimation = false;
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_REBIRTH);
			NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_EXPRESSION_NORMAL);
			roadFollower.followCamera.shouldFollowCamera = true;
			cameraUpDownTween.Kill ();
			Debug.Log ("rebirth from death");
			isControl = true;
			if(fallDie){
				fallDie = false;
				velocityY = 0;
				gravity = 0;
				if(!shouldChangeCameraGround){
					transform.localPosition = new Vector3(transform.localPosition.x, fallFromY, transform.localPosition.z);
				}else{
					transform.localPosition = new Vector3(transform.localPosition.x, nextGroundLevel, transform.localPosition.z);
				}
			}
			if (crashDie) {
				transform.GetChild (3).localRotation = Quaternion.identity;
				transform.GetChild (3).localPosition = Vector3.zero;
				UnityEngine.Camera.main.transform.localPosition = Vector3.zero;
				crashDie = false;
				
				if(shouldChangeCameraGround){
					Debug.Log("shouldChangexxxxxxxxxxxxxxxx "+rebirthChangeLane);
					velocityY = 0;
					gravity = 0;
					transform.localPosition = new Vector3(transform.localPosition.x, nextGroundLevel, transform.localPosition.z);
				}
				if (rebirthChangeLane) {
						Debug.Log ("rebirth change lane "+autoTurnerGivenPos);
						if(autoTurnerGivenPos != -2){
							AutoTurner.PutOnCorrectLane(autoTurnerGivenPos);
						}
				}
				if(xiangPath != null && (roadFollower.pathScript == null || roadFollower.pathScript.freezeLeftRight)){
					rebirthSwitchingToXiang = true;
					Debug.Log("transfer to xiang from rebirth");
					TransferToXiang();
				}
			}
		}

		/// <summary>
		/// Unpausing after a death runs the rebirth; a plain pause only clears the flag.
		/// </summary>
		void ReturnGame ()
		{
			isPause = false;
			if (inDieAnimation) {
				RebirthFromDeath ();
			}
		}

		void PauseGame ()
		{
				isPause = true;	
		}
		
		/// <summary>
		/// Eases y from the lerp's start height to the current ground. Example: from 7.1 to 6.1
		/// over 0.1 s, after 0.05 s y is 6.6.
		/// </summary>
		void constraintLerp ()
		{
				constraintPassedTime += dt;
				constraintLerpTime = constraintPassedTime / constraintTime;
				transform.localPosition = Vector3.Lerp (new Vector3 (transform.localPosition.x, constraintLerpStartY, transform.localPosition.z), new Vector3 (transform.localPosition.x, currentGroundLevel, transform.localPosition.z), constraintLerpTime);		
				if (constraintLerpTime >= 1) {
						transform.localPosition = new Vector3 (transform.localPosition.x, currentGroundLevel, transform.localPosition.z);
						constraintPassedTime = 0;
						constraintTime = -1;
						manualCameraTargetY = false;
				}
		}
		
		/// <summary>
		/// Switches to the sea road follower: it kills tools, hides the under-sea effects, centres
		/// the lanes, moves the parent to (4000, 4000, 0) and puts the follower on the sea start
		/// path, announced through INGAME_ON_SWITCH_TO_NEXT_ROAD.
		/// </summary>
		public void TransmitToSea(){
			sharedPlayer().transform.GetChild (3).GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive(false);
			if (speedManager.isInAccelerator ()) {
				speedManager.EndAccelerator ();
			}
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_KILL_ALL_TOOLS);
			transform.parent.FindChild ("fish-far").GetChild (1).gameObject.SetActive (false);
			HideUnderSeaEffect ();
			setToMiddle ();
			transform.localPosition = Vector3.zero;
			underRoadFollower.gameObject.SetActive(false);
			seaRoadFollower.gameObject.SetActive(true);
			seaRoadFollower.Reset();
			roadFollower = seaRoadFollower;
			transform.parent.position = new Vector3 (4000, 4000, 0);
			Hashtable dict = new Hashtable ();
			dict [ObstacleManager.NEXT_ROAD_KEY] = seaRoadStart.gameObject.transform.GetChild (0).GetComponent<Path> ();
			NotificationCenter.DefaultCenter.PostNotification (new Notification (this, NotificationConstant.INGAME_ON_SWITCH_TO_NEXT_ROAD, dict));

			roadFollower.setPath ((Path)dict [ObstacleManager.NEXT_ROAD_KEY]);

			roadFollower.followCamera.AdjustCamera ();
			Debug.LogError ("after transmit to sea "+transform.localPosition);
			gravity = 0;
			velocityY = 0;
		}

		/// <summary>
		/// True while the under-sea road follower is the active one.
		/// </summary>
		public bool isBelowSea(){
			return roadFollower.Equals(underRoadFollower);
		}
		
		/// <summary>
		/// Returns to the under-sea road, clears the road, obstacle and coin state by notification,
		/// and grants 3 s of invincibility; justReturnedToRoad stays set for five frames.
		/// </summary>
		public void TransmitToRoad(){
			sharedPlayer().transform.GetChild (3).GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive(true);
			ShowUnderSeaEffect ();
			turnMiddle ();
			isControl = true;
			transform.parent.FindChild ("fish-far").GetChild (1).gameObject.SetActive (true);
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_RESET_OBSTACLE_MANAGER);
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_REMOVE_ROAD);
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_REMOVE_AUTOGENERATED_COIN);
			seaRoadFollower.gameObject.SetActive(false);
			underRoadFollower.gameObject.SetActive(true);
			roadFollower = underRoadFollower;
			
			roadFollower.followCamera.AdjustCamera ();
			justReturnedToRoad = true;
			justReturnedFrameCount = 0;
			InvincibleStart (3f);
		}
		
		/// <summary>
		/// The player and camera ground are shifted by the same amount, so the camera's offset from
		/// the player stays the same.
		/// </summary>
		public void AdjustHeightUp(){
			transform.localPosition -= Vector3.up.normalized*RoadConnector.ROAD_OFFSET_UP_Y*roadFollower.pathScript.height;
			cameraGroundLevel -= RoadConnector.ROAD_OFFSET_UP_Y*roadFollower.pathScript.height;
			Debug.Log("adjust height up!!!! "+roadFollower.pathScript.height+" "+cameraGroundLevel);
		}
		
		public void AdjustHeightDown(){
			transform.localPosition -= Vector3.up.normalized*RoadConnector.ROAD_OFFSET_DOWN_Y*roadFollower.pathScript.height;
			cameraGroundLevel -= RoadConnector.ROAD_OFFSET_DOWN_Y*roadFollower.pathScript.height;
			// Zero gravity after the shift is replaced by normal gravity so the player can fall.
			if(gravity >= 0){
				gravity = normalGravity;
			}
		}
		
		void SwitchToXiang(){
			hasSwitchedToXiang = true;
		}
		
		/// <summary>
		/// Requires either an earlier switch request or invincibility of either kind. Without a
		/// request, the current path must be missing or lane-frozen. It then tweens the parent to
		/// 10% along xiangPath over 0.2 s and loads the xiang level unless in a special level.
		/// </summary>
		public void TransferToXiang(){
			Debug.Log("<color=teal>aaaaaaa:</color> " + hasSwitchedToXiang + isInvincible() + enlargeInvincible);
			if(!hasSwitchedToXiang && !isInvincible() && !enlargeInvincible){
				return;
			}
			Debug.Log("<color=teal>bbbbbb:</color> ");
			if(!hasSwitchedToXiang && roadFollower.pathScript != null && !roadFollower.pathScript.freezeLeftRight){
				return;
			}
			Debug.Log("<color=teal>ccccc:</color> ");
			hasSwitchedToXiang = false;
			PositionAndRotation xiangStart = RoadFollower.getPositionByProportion(xiangPath, 0.1f);
			isSwitchingToXiang = true;
			turnMiddle();
			freezeLeftRight = true;
			HOTween.To(transform.parent, 0.2f, new TweenParms().Prop("position", xiangStart.position));
			HOTween.To(transform.parent, 0.2f, new TweenParms().Prop("rotation", xiangStart.rotation).OnComplete(SwitchTweenComplete));
			if(!levelManager.isSpecialLevel){
				Debug.Log("switch to xiang");
				NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_RESET_OBSTACLE_MANAGER);
				levelManager.SwitchToLevel(xiangLevelName);
				RoadSelector roadSelector = roadFollower.GetComponent<RoadSelector>();
				roadSelector.OnSwitchToXiang();
				roadFollower.GetComponent<PatternManager>().OnNextRoadReady(xiangPath);
				roadFollower.deleteAllRoads();
			}
		}
		
		/// <summary>
		/// The follower takes the new path at proportion 0.1, matching where the tween placed the
		/// parent; xiangPath is cleared so the switch happens once.
		/// </summary>
		void SwitchTweenComplete(){
			isSwitchingToXiang = false;
			roadFollower.setPath(xiangPath);
			roadFollower.setCurrentProportion(0.1f);
			rebirthSwitchingToXiang = false;
			xiangPath = null;
		}
	
		/// <summary>
		/// Static access to the singleton set in Awake.
		/// </summary>
		public static Player sharedPlayer ()
		{
				return _sharedPlayer;
		}

		/// <summary>
		/// Gets/Sets the position x.
		/// </summary>
		 public float PositionX {
				get {
						return transform.localPosition.x;
				}
				set {
						transform.localPosition = new Vector3 (value, transform.localPosition.y, transform.localPosition.z);
				}
		}

		/// <summary>
		/// Reads and writes the camera target's local x; the camera lane tweens drive it.
		/// </summary>
		public float CameraPositionX {
				get {					
						return cameraTarget.transform.localPosition.x;
				} 
				set {
						cameraTarget.transform.localPosition = new Vector3 (value, cameraTarget.transform.localPosition.y, cameraTarget.transform.localPosition.z);
				}
		}
		
		public float CameraPositionY {
				get {					
						return cameraTarget.transform.localPosition.y;
				} 
				set {
						cameraTarget.transform.localPosition = new Vector3 (cameraTarget.transform.localPosition.x, value, cameraTarget.transform.localPosition.z);
				}
		}

		//左跑道
		public bool isOnLeftLane ()
		{
				return transform.localPosition.x < 0;
		}

		//右跑道
		public bool isOnRightLane ()
		{
				return transform.localPosition.x > 0;
		}

		public void centerCamera ()
		{
				CameraPositionX = WIDTH_MID;
		}

		public bool IsSlopingUp ()
		{
				return isSlopingUp;
		}
		
		public bool IsSlopingDown ()
		{
				return isSlopingDown;
		}
		
		/// <summary>
		/// Every second, removes top keepers entered more than 4 s of gameTimeElapsed ago. Removal
		/// happens after the scan so the dictionary is not modified while enumerated.
		/// </summary>
		IEnumerator CheckTopKeeperIntegrity ()
		{
			for(;;){
				IList<GameObject> objsToRemove = new List<GameObject>();
				foreach(var topKeeper in topKeeperDict.Keys){
					if(gameTimeElapsed - topKeeperDict[topKeeper] > 4f){
						objsToRemove.Add(topKeeper);
						Debug.LogError("found illegal top keeper "+topKeeper.name+" "+topKeeper.transform.position);
					}
				}
				foreach(var topKeeper in objsToRemove){
					topKeeperDict.Remove(topKeeper);
				}
				yield return new WaitForSeconds(1);
			}
			
		}
		
		public GameObject lastTopKeeperObject;

		/// <summary>
		/// Each top box entered raises the count. The ground rises to topY on the first box or when
		/// topY is higher, except while sloping down; a lower box during a slope up is skipped.
		/// </summary>
		public void fallOnTop (float topY, GameObject topKeeperObjectRoot, GameObject topKeeper)
		{
				topLevelCount++;
				Debug.Log ("enter top " + topLevelCount + " " + topY+" "+sharedPlayer().transform.position+" "+topKeeperObjectRoot.name+" "+topKeeper.GetHashCode()
						+" localy "+transform.localPosition.y+" current ground "+currentGroundLevel+" "+topFloorLevelY
						+" "+topKeeper.transform.position+" momo "+ transform.parent.position 
					+"player localpostion "+sharedPlayer().transform.localPosition+" parent hash code "+topKeeperObjectRoot.GetHashCode());
				lastTopKeeperObject = topKeeperObjectRoot;
				// Entering the same keeper twice pauses the game.
				if(topKeeperDict.ContainsKey(topKeeper)){
					Debug.LogError("topkeeper is recycled prematurally!!!!!! "+topKeeperObjectRoot.name+" "+topKeeper.transform.position+" "+transform.position);
					isPause = true;
				}else{
					topKeeperDict[topKeeper] = gameTimeElapsed;
				}
				Debug.Log("slopeUpBeforeEnterTopkeeper to false");
				slopeUpBeforeEnterTopkeeper = false;
				if (!isSlopingDown && (topLevelCount == 1 || topY > currentGroundLevel)) {
						if (topY < topFloorLevelY && isSlopingUp) {
							Debug.LogError ("skip top y");
							return;
						}
						justSlopeUp = false;
						topFloorLevelY = topY;
						Debug.Log("set current ground in fallontop "+topFloorLevelY);
						currentGroundLevel = topFloorLevelY;						
						NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_BOSS_CHANGE_GROUND_LEVEL);
				}
		}

		/// <summary>
		/// An exit without a matching entry is ignored. At count 0, unless sloping down, the ground
		/// returns to base height and held gravity is restored.
		/// </summary>
		public void exitTop (GameObject topKeeperObjectRoot, GameObject topKeeper)
		{
				if(!topKeeperDict.ContainsKey(topKeeper)){
					Debug.LogError("topKeeper is not entered when exited, skip it!");
					return;
				}
				topLevelCount--;
				// A negative count freezes the game: paused, time scale 0 and no control.
				if(topLevelCount < 0){
					Debug.LogError("top level count < 0!!! "+topLevelCount+" "+transform.position);
					isPause = true;
					Time.timeScale = 0;
					isControl = false;
				}
				Debug.Log ("exit top " + topLevelCount+" "+topKeeperObjectRoot.name+" "+topKeeper.transform.position
					+" "+transform.position+" "+topKeeper.GetHashCode()+" momo "+ transform.parent.position  
					+"player localpostion "+sharedPlayer().transform.localPosition+" parent hash code "+topKeeperObjectRoot.GetHashCode());
				topKeeperDict.Remove(topKeeper);
				if (topLevelCount == 0 ){
					justExitTop = true;
					if(!isSlopingDown){
						currentGroundLevel = heightAboveWaypoint;
						if(Mathf.Abs(gravity) < 0.001){
							gravity = normalGravity;
						}
						Debug.Log("gravity on exit top "+gravity);
					}
				}
		}

		/// <summary>
		/// Only the first overlapping slope box starts a slope: it cancels any local-y tween and
		/// swim-down, and marks that the slope began before a top box.
		/// </summary>
		public void slopeUp (float topY, bool _shouldFallUponLeftRightTurn = true)
		{
				Debug.Log ("slope start "+transform.position);
				slopeBoxCount++;
				if (slopeBoxCount == 1) {
						shouldFallUponLeftRightTurn = _shouldFallUponLeftRightTurn;
						isSlopingUp = true;
						topFloorLevelY = topY;
						gravity = 0;
						velocityY = 0;
						justSlopeUp = true;
						slopeUpBeforeEnterTopkeeper = true;
						if(localYDuration >= 0){
							localYDuration = -1;
						}
						if (swimDownDuration >= 0) {
								EndSwimDown ();
						}
						isBouncingFromSide = false;
				}
		}

		/// <summary>
		/// The last box left ends the slope; a negative count pauses the game.
		/// </summary>
		public void leaveSlopeBox() {
				slopeBoxCount--;
				if (slopeBoxCount == 0) {
						slopeOver ();
				}
				if (slopeBoxCount < 0) {
						Debug.LogError("error slope box count < 0!!!");
						isPause = true;
				}
		}

		/// <summary>
		/// Starts a slope down and eases the camera ground over the time the slope takes. Example:
		/// from 6.1 to 3.1 at speed 30 and ratio 1 gives 0.1 s; an equal height uses 0.2 s.
		/// </summary>
		public void slopeDown (float topY, bool _shouldFallUponLeftRightTurn = true)
		{
				shouldFallUponLeftRightTurn = _shouldFallUponLeftRightTurn;
				
				isSlopingDown = true;
				float duration = Mathf.Abs((currentGroundLevel-topY)/(roadFollower.speed*slopingVelocityYRatio));
				if(Mathf.Abs(currentGroundLevel-topY) > 0.001){
					Debug.Log (" (currentGroundLevel - topY) "+ (currentGroundLevel - topY)+" "+roadFollower.speed*slopingVelocityYRatio+" "+duration+" "+currentGroundLevel+" "+topY);
					startTweenCameraGroundLevel(topY, duration);
				}else{
					startTweenCameraGroundLevel(topY, 0.2f);
				}
				topFloorLevelY = topY;
				gravity = 0;
				velocityY = 0;
				if (localYDuration >= 0) {
						localYDuration = -1;
				}
			if (swimDownDuration >= 0) {
					EndSwimDown ();
			}
			isBouncingFromSide = false;
				
		}
		
		/// <summary>
		/// -1 when idle; Update starts the actual slope down 0.2 s after it is set.
		/// </summary>
		float slopeDownDelayDuration = -1;
		
		public void StartActualSlopeDown(){
			isSlopingDown = true;
			slopeDownDelayDuration = -1;
		}
		
		/// <summary>
		/// Zero gravity is restored to normal; any other gravity is left alone.
		/// </summary>
		public void slopeOver ()
		{
				Debug.Log("slope over");
				isSlopingUp = false;
				if(Mathf.Abs(gravity) < 0.001){
					gravity = normalGravity;
				}
		}

		/// <summary>
		/// The ground takes the slope's target height.
		/// </summary>
		public void slopeDownOver ()
		{
				Debug.Log("slope down over");
				isSlopingDown = false;
				currentGroundLevel = topFloorLevelY;
				if(Mathf.Abs(gravity) < 0.001){
					gravity = normalGravity;
				}
		}

		public bool shouldNotBounce = false;
		
		/// <summary>
		/// A second turn in the same direction is refused while either bounce runs; otherwise turns
		/// need lanes unfrozen and no auto-turn in progress.
		/// </summary>
		private bool canTurnLeftRight() {
			if((userInput == 0 && lastUserInput == 0) || (userInput == 1 && lastUserInput == 1)){
				if((isCameraBouncingFromSide || isBouncingFromSide)){
					return false;
				}
			}
			return !freezeLeftRight && !isAutoTurning;
		}
		
		/// <summary>
		/// Snaps to the left lane with no tween: both timers stop, the player and camera x jump,
		/// the lane is remembered, and the slope up ends.
		/// </summary>
		public void putOnLeft(){
			leftRightDuration = -1;
			camLeftRightDuration = -1;
			PositionX = WIDTH_LEFT;
			leftRightStatus = LeftRightStatus.LEFT;
			lastLeftRightStatus = leftRightStatus;
			CameraPositionX = WIDTH_LEFT*cameraLeftRightRatio;
			isAutoTurning = false;
			slopeOver();
		}
		
		public void putOnRight(){
			leftRightDuration = -1;
			camLeftRightDuration = -1;
			PositionX = WIDTH_RIGHT;
			leftRightStatus = LeftRightStatus.RIGHT;
			lastLeftRightStatus = leftRightStatus;
			CameraPositionX = WIDTH_RIGHT*cameraLeftRightRatio;
			isAutoTurning = false;
			slopeOver();
		}
		
		/// <summary>
		/// The turn happens even with lanes frozen. isAutoTurning then blocks further turns until
		/// the tween finishes.
		/// </summary>
		public void autoTurnLeft(){
			bool localFreezeLeftRight = freezeLeftRight;
			freezeLeftRight = false;
			turnLeft();
			isAutoTurning = true;
			freezeLeftRight = localFreezeLeftRight;
		}
		
		public void autoTurnRight(){
			bool localFreezeLeftRight = freezeLeftRight;
			freezeLeftRight = false;
			turnRight();
			isAutoTurning = true;
			freezeLeftRight = localFreezeLeftRight;
		}
		
		public void autoTurnMiddle(){
			bool localFreezeLeftRight = freezeLeftRight;
			freezeLeftRight = false;
			turnMiddle();
			isAutoTurning = true;
			freezeLeftRight = localFreezeLeftRight;
		}

		/// <summary>
		/// Starts both tweens over leftRightSpeed seconds; the camera target lags by
		/// cameraLeftRightDelay.
		/// </summary>
		public void turnLeft ()
		{
			Debug.Log("turn left "+isAutoTurning+" "+freezeLeftRight);
				if(!canTurnLeftRight()){
						Debug.Log ("can't turn");
						return;
				}
				startLeftRightMovement (WIDTH_LEFT, leftRightSpeed);
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
				startCamLeftRightMovement (WIDTH_LEFT * cameraLeftRightRatio, leftRightSpeed);
				leftRightStatus = LeftRightStatus.LEFT;
				shouldNotBounce = false;
		}

		public void turnRight ()
		{
				if(!canTurnLeftRight()){
						return;
				}
				startLeftRightMovement (WIDTH_RIGHT, leftRightSpeed);
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
				startCamLeftRightMovement (WIDTH_RIGHT * cameraLeftRightRatio, leftRightSpeed);
				leftRightStatus = LeftRightStatus.RIGHT;
				shouldNotBounce = false;
		}

		/// <summary>
		/// Does nothing if already in the middle lane.
		/// </summary>
		public void turnMiddle (){
				if(!canTurnLeftRight()){
						return;
				}
				if (leftRightStatus == LeftRightStatus.MIDDLE) {
						return;
				}
				startLeftRightMovement (WIDTH_MID, leftRightSpeed);
				startCamLeftRightMovement (WIDTH_MID, leftRightSpeed);
				leftRightStatus = LeftRightStatus.MIDDLE;
				shouldNotBounce = false;
		}
		
		/// <summary>
		/// A running camera tween is finished first, then both player and camera snap to WIDTH_MID.
		/// </summary>
		public void setToMiddle()
		{
				if(camLeftRightDuration >= 0){
					completeCamLeftRightMovement();
				}
				leftRightDuration = -1;
				camLeftRightDuration = -1;
				PositionX = WIDTH_MID;
				CameraPositionX = WIDTH_MID;
				leftRightStatus = LeftRightStatus.MIDDLE;
				lastLeftRightStatus = leftRightStatus;
				isAutoTurning = false;
		}


		/// <summary>
		/// Bounces off a side wall only if the wall lies beyond the tween's start in the direction
		/// of travel. A move that crossed the centre from the opposite side reverts to the middle.
		/// </summary>
		public void moveBackLeftRight (GameObject sideWall)
		{
				if (leftRightStatus == LeftRightStatus.LEFT && lastLeftRightStatus == LeftRightStatus.RIGHT && PositionX < 0) {
						lastLeftRightStatus = LeftRightStatus.MIDDLE;
				} else if (leftRightStatus == LeftRightStatus.RIGHT && lastLeftRightStatus == LeftRightStatus.LEFT && PositionX > 0) {
						lastLeftRightStatus = LeftRightStatus.MIDDLE;
				}
				
				
				// The wall's position is taken in the parent's space so it can be compared with
				// the lane x values.
				Vector3 local = Player.sharedPlayer ().transform.parent.InverseTransformPoint (sideWall.transform.position);
				bool passed = false;
				if (leftRightXEnd > leftRightXStart) {
					if(leftRightXStart < local.x){
						passed = true;
					} 
				} else if (leftRightXEnd < leftRightXStart){
					if(leftRightXStart > local.x){
						passed = true;
					}
				}
				if(!passed){
					return;
				}
				reverseLeftRightMovement();
				
				Debug.Log ("last!!!!" + lastLeftRightStatus + "  this " + leftRightStatus);
				reverseCamLeftRightMovement();
				// The lane status reverts to the one before the turn.
				leftRightStatus = lastLeftRightStatus;
				shouldNotBounce = true;
		}

		float screenScale;
		
		bool userInputDetected = false;

		float fingerStartTime;
		Vector2 fingerStartPos;
		float fingerDownX;
		float playerXBackup = 0;
		float xFingerOffest = 0;
		
		/// <summary>
		/// Frame-time sampling: it skips dtBeginSample frames, then averages dtTotalSample frames.
		/// </summary>
		private float avgDt = 0;
		private float dtBeginSampleCount = 0;
		private float dtSampleCount = 0;
		private float dtBeginSample = 200;
		private float dtTotalSample = 200;
		
		MaterialColorModifier xiaobaoguang;
		MaterialColorModifier xiaobaoguang2;
		MaterialColorModifier xiaobaoguangCover;
		GameObject showzhezhaoBaba;
		GameObject shouzhezhaobaba2;

		public float swimDownCameraTargetY;
		public float swimDownCameraHeight;
		/// <summary>
		/// HOTween targets these by name in SwimDown and EndSwimDown; Update adds them to the
		/// camera target height and camera height.
		/// </summary>
		public float swimDownCameraTargetYOffset = 0;
		public float swimDownCameraHeightOffset = 0;

		GameObject seaRoadStart;

		Vector3 playerRisingStart, playerRisingEnd;
		/// <summary>
		/// -1 when no rising is running.
		/// </summary>
		float playerRisingTotalTime, playerRisingDuration = -1;

		/// <summary>
		/// Update returns immediately until Init sets this.
		/// </summary>
		bool inited = false;

		/// <summary>
		/// Distance covered this run; it feeds the score, the distance notifications and the stored
		/// result.
		/// </summary>
		float totalDist = 0;
		
		private float totaldistall = 0;
		float flighttime = 0;

		bool isdofly;
		float starttonow = 0;

		GameObject jieliEffect;

		private ObstacleFlyaway flyaway;

		private bool isBossMod = false;

		private ObstacleFlyaway flyway;
}
