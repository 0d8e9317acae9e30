/*
 * Drives a player vehicle from on-screen touch controls. ForceStart creates the Buttons prefab,
 * caches its textures and loads clips. Each Update turns touches on the accelerate, brake, gear,
 * pause and ignition buttons into motor and brake torque on four WheelColliders, and turns a
 * dragged on-screen steering wheel into a front steer angle. Update also counts down GoalTimer,
 * builds the time and speed strings and spins the wheel meshes, and OnGUI draws the gear handle
 * and the rotated wheel from that state. Update reads references that ForceStart fills in, so
 * ForceStart has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanControlScript : MonoBehaviour {

	/// <summary>
	/// Positions in the soundManager array filled in Start: index 2 plays when the ignition button
	/// first turns the car on, and index 0 starts looping two seconds later in EngineStartSound.
	/// </summary>
	private const int EngineSound = 0;
	private const int BrakeSound = 1;
	private const int EngineStart = 2;
	/// <summary>
	/// Set by level_complete; once true, Update stops counting GoalTimer down.
	/// </summary>
	private bool levelClear;

	//SkinUsedForFontSize
	public GUISkin skin;
	public GUIStyle marksStyle;
	public GUIStyle timerStyle;
	public GUIStyle speedStyle;
	public GUIStyle pauseStyle;
	public GUIStyle cameraStyle;
	public GUIStyle gamePauseStyle;
	public GUIStyle textStyle;
	public GUIStyle writingStyle;
	public GUIStyle gradeStyle;
	// lights
	public GameObject halo1;
	public GameObject halo2;
	// smoke effects
	public ParticleEmitter smoke;
	public ParticleEmitter rearSmoke;

	//wheel colliders
	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;

	//display
	public Text marksDisplay;
	public GameObject mainCanvas;
	
	/// <summary>
	/// Minutes, seconds and hundredths split out of GoalTimer each Update to build levelTime.
	/// </summary>
	int mins, secs, frac;
	/// <summary>
	/// Seconds remaining, decreased by Update only after started is set and while levelClear is
	/// false.
	/// </summary>
	public float GoalTimer = 0f;
	
	//wheel mesh transform
	public Transform FL_Transform;
	public Transform FR_Transform;
	public Transform[] RearWheel_Transforms;
	
	//control details
	public float steerAngle = 0f;
	public float TopSpeed = 0f;
	public float ReverseTopSpeed = 0f;
	public float CurrentSpeed = 0f;
	public float BrakeTorque = 0f;
	public float AccelerationTorque = 0f;
	
	//textures for buttons
	GUITexture AccTexture;
	GUITexture AccTouchedTexture;
	GUITexture BrakeTexture;
	GUITexture BrakeTouchedTexture;
	GUITexture PauseT;
	GUITexture gearT;
	GUITexture seatBeltOFF_T;
	GUITexture seatBeltON_T;
	GUITexture carOFF_T;
	GUITexture carON_T;
	GUITexture dashBoard_T;
	GUITexture Camera_T;
	GUITexture Horn_T;
	GUITexture Power_T;
	GUITexture PowerOn_T;
	// textures for deformation
	Texture2D truckHealthTex;
	Texture2D gearHandleTex;
	float truckHealthTexWidth;
	
	//Booleans for camera switching and gears
	bool positive;
	/// <summary>
	/// While true, Update eases truckHealthVal toward 1, fading truckHealthTexColor from red back
	/// to white.
	/// </summary>
	bool truckHealthLerp;
	/// <summary>
	/// Direction of the next gear animation: true moves gearVal up to 1 (forward), false down to 0
	/// (reverse).
	/// </summary>
	bool gearValPositive;
	//For Reversing Gears
	public bool reverse;
	
	//Sound FXs
	AudioClip click;
	AudioClip back;
	private GameObject playerAudio;
	AudioClip CarCrash;
	AudioClip carEngineFX;
	AudioClip brakeFX;
	AudioClip startUpFX;
	AudioClip marksAddFX;
	AudioClip marksSubFX;

	//NewAddedVariables
	bool zeroHealth;
	public float SteerWheelSize;
	public Texture2D steeringWheelTexture;
	/// <summary>
	/// Degrees the on-screen wheel is turned, clamped to plus or minus SteerMaxAngle while dragged
	/// and eased back to 0 when released; it feeds both the GUI rotation and steerAngle.
	/// </summary>
	float SteerWheelAngle;
	public bool WheelTouched;
	Rect SteerWheelRect;
	Rect SteerWheelRect2;
	Vector2 SteerWheelCenter;
	/// <summary>
	/// Touch angle from the previous frame, so each frame adds only the change in angle to
	/// SteerWheelAngle.
	/// </summary>
	float SteerWheelTempAngle;
	public float SteerMaxAngle = 500;
	public Vector2 steeringWheelPivotPos = Vector2.zero;
	public float WheelBackSpeed = 200;
	float offRoadTimer;
	/// <summary>
	/// fingerId of the touch holding the wheel; -1 until one grabs it.
	/// </summary>
	int touchId = -1;
	Vector2 touchPos;
	int extraBoostValue = 50;
	int extraBoostSpeedLimit = 50;
	bool LevelCompleted;
	bool GameOver;
	bool levelClearAd;
	bool gameOverAd;
	bool moveGear;
	bool nextLevelUnlocked;
	string levelTime;
	string carSpeed;
	string levelGrade;
	GameObject Buttons;
	public AudioSource[] soundManager;
	float truckHealth;
	int marks;
	float val;
	/// <summary>
	/// Gear handle position: 1 is forward and 0 is reverse, with values in between only while
	/// moveGear animates.
	/// </summary>
	float gearVal;
	float initialWheelSteerAngleFL;
	float initialWheelSteerAngleFR;
	float truckHealthVal;
	Color truckHealthTexColor;
	Color normalColor;
	public GameControllerScript gameController;
	bool GamePaused;
	[HideInInspector]public bool seatBelt;
	[HideInInspector]public bool carON;
	[HideInInspector]public bool allowSeatBelt;
	[HideInInspector]public bool allowPause;
	[HideInInspector]public bool trafficLightCrossed;
	[HideInInspector]public bool offRoad;
	Texture GPBG;
	Texture LCBG;
	public bool DisableButtons;
	/// <summary>
	/// Static, so every instance shares it; ForceStart clears it and the first ignition tap sets
	/// it, which unlocks the timer and the driving buttons.
	/// </summary>
	public static bool started;

	Behaviour haloLight1;
	Behaviour haloLight2;
	
	//Destory Buttons in Exit Scenes
	public void DestoryButtons()
	{
		// Destroys the Buttons instance made in ForceStart, whose child textures Update hit-tests.
		Destroy (Buttons);
	}
	/// <summary>
	/// Runs ForceStart at once only for two vehicle names; other vehicles need it called separately
	/// before Update. It then enables every vehicle audio source and stops the engine sound, so the
	/// engine stays silent until ignition.
	/// </summary>
	void Start(){

		levelClearAd = false;
		gameOverAd = false;
		if (this.gameObject.name == "TipperDumpTruckPrefab" || this.gameObject.name == "SnowPlow") {
			ForceStart();
		}
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		// The EngineSound, BrakeSound and EngineStart indices (0, 1, 2) depend on the child order
		// under SoundManager/VehicleSounds.
		soundManager = GameObject.Find ("SoundManager/VehicleSounds").GetComponentsInChildren<AudioSource>();
		//Enable Sounds
		foreach (AudioSource a in soundManager) {
			a.enabled = true;
		}
		soundManager [EngineSound].Stop ();
	}
	/// <summary>
	/// Resets the vehicle for a run: it instantiates the Buttons prefab, caches its children by
	/// name, loads textures and clips from Resources, clears the state flags and scales the GUI
	/// fonts to the screen width.
	/// </summary>
	public void ForceStart()
	{
		mainCanvas = GameObject.Find ("Canvas");
		Buttons = Instantiate (Resources.Load ("Buttons", typeof(GameObject))) as GameObject;
		
		//wheel mesh transforms must be Assigned manually
		AccTexture = Buttons.transform.FindChild ("Acc").GetComponent<GUITexture> ();
		AccTouchedTexture = Buttons.transform.FindChild ("AccTouched").GetComponent<GUITexture> ();
		BrakeTexture = Buttons.transform.FindChild ("Brake").GetComponent<GUITexture> ();
		BrakeTouchedTexture = Buttons.transform.FindChild ("BrakeTouched").GetComponent<GUITexture> ();
		PauseT = Buttons.transform.FindChild ("Pause").GetComponent<GUITexture> ();
		gearT = Buttons.transform.FindChild ("Gear").GetComponent<GUITexture> ();
		seatBeltON_T = Buttons.transform.FindChild ("SeatBeltON").GetComponent<GUITexture> ();
		seatBeltOFF_T = Buttons.transform.FindChild ("SeatBeltOFF").GetComponent<GUITexture> ();
		Camera_T = Buttons.transform.FindChild ("Camera").GetComponent<GUITexture> ();
		carON_T = Buttons.transform.FindChild ("CarON").GetComponent<GUITexture> ();
		Horn_T = Buttons.transform.FindChild ("Horn").GetComponent<GUITexture> ();
		
		GPBG = Resources.Load ("bgGP", typeof(Texture)) as Texture;
		LCBG = Resources.Load ("bgLC", typeof(Texture)) as Texture;
		
		truckHealthTex = Resources.Load ("redcolor", typeof(Texture2D)) as Texture2D;
		gearHandleTex = Resources.Load ("GearHandleTex", typeof(Texture2D)) as Texture2D;
		
		click = Resources.Load ("Sounds/Click", typeof(AudioClip)) as AudioClip;
		back = Resources.Load ("Sounds/Back", typeof(AudioClip)) as AudioClip;
		carEngineFX = Resources.Load ("Evnolor Sounds/Cat_EngineSound", typeof(AudioClip)) as AudioClip;
		brakeFX = Resources.Load ("Evnolor Sounds/brakes", typeof(AudioClip)) as AudioClip;
		startUpFX = Resources.Load ("Evnolor Sounds/EngineStart", typeof(AudioClip)) as AudioClip;
		marksAddFX = Resources.Load ("Sounds/MarksAdd", typeof(AudioClip)) as AudioClip;
		marksSubFX = Resources.Load ("Sounds/MarksSubtract", typeof(AudioClip)) as AudioClip;
		CarCrash = Resources.Load ("Sounds/CarCrash", typeof(AudioClip)) as AudioClip;
		
		offRoad = false;
		trafficLightCrossed = false;
		nextLevelUnlocked = false;
		allowSeatBelt = false;
		allowPause = false;
		smoke.emit = false;
		gearValPositive = false;
		moveGear = false;
		rearSmoke.emit = false;
		seatBelt = false;
		carON = false;
		LevelCompleted = false;
		
		haloLight1 = halo1.GetComponent ("Halo") as Behaviour;
		haloLight2 = halo2.GetComponent ("Halo") as Behaviour;
		
		haloLight1.enabled = false;
		haloLight2.enabled = false;
		
		// The ON and OFF seat-belt textures are always shown opposite to each other.
		seatBeltON_T.gameObject.SetActive (seatBelt);
		seatBeltOFF_T.gameObject.SetActive (!seatBelt);
		carON_T.gameObject.SetActive (true);
		
		//Code from Defining Font Size
		marksStyle.fontSize = (Screen.width*25)/1000;
		// Font size is width times a factor over 1000 in integer maths: on a 1280-pixel screen,
		// 1280*40/1000 truncates 51.2 to 51.
		timerStyle.fontSize = (Screen.width*40)/1000;
		speedStyle.fontSize = (Screen.width*50)/1000;
		pauseStyle.fontSize = (Screen.width*50)/1000;
		cameraStyle.fontSize = (Screen.width*65)/1000;
		skin.customStyles[0].fontSize = (Screen.width*45)/1000;
		skin.customStyles[1].fontSize = (Screen.width*45)/1000;
		gamePauseStyle.fontSize = (Screen.width*100)/1000;
		textStyle.fontSize = (Screen.width*35)/1000;
		writingStyle.fontSize = (Screen.width*35)/1000;
		gradeStyle.fontSize = (Screen.width*75)/1000;
		
		reverse = false;
		marks = 0;
		gearVal = 1f;
		// Overrides the Inspector value: at 600 degrees per second the wheel returns from the
		// 500-degree limit in about 0.83 seconds.
		WheelBackSpeed = 600;
		// Excavator and SnowPlow skip wheel-mesh work here and in Update. Other vehicles record
		// each front mesh's rest yaw so that Update can add steering on top of it.
		if (this.gameObject.name != "Excavator" && this.gameObject.name != "SnowPlow") {
			initialWheelSteerAngleFL = FL_Transform.localEulerAngles.y;
			initialWheelSteerAngleFR = FR_Transform.localEulerAngles.y;
		}
		val = 1f;
		zeroHealth = false;
		DisableButtons = false;
		truckHealthTexWidth = 1f;
		started = false;
		offRoadTimer = 0;
		levelClear = false;
		positive = false;
		truckHealthLerp = false;
		Time.timeScale = 1f;
		truckHealth = 100f;
		truckHealthVal = 0f;
		truckHealthTexColor = new Color (1f, 1f, 1f, 0.5f);
		normalColor = new Color (1f, 1f, 1f, 1f);
		carSpeed = "000";
		
		Time.timeScale = 1;
		
		Buttons.SetActive (true);
		DisableButtons = false;
		
		// Places the centre of mass 0.5 units above the body's local origin, replacing the value
		// Unity derives from the colliders.
		rigidbody.centerOfMass = new Vector3 (0, 0.5f, 0);
		WheelTouched = false;
		// Drawing rectangle in GUI coordinates (y from the top): on 1280x720 it starts at (25.6,
		// 396) and is 320 pixels square.
		SteerWheelRect = new Rect(Screen.width*0.02f, Screen.height*0.55f, Screen.width*0.25f, Screen.width*0.25f);
		// A slightly larger hit area for grabbing the wheel, also in GUI coordinates.
		SteerWheelRect2 = new Rect(0, Screen.height*0.53f, Screen.width*0.29f, Screen.width*0.29f);
		// Centre converted to screen coordinates (y from the bottom) to match touch positions: on
		// 1280x720 it is 25.6+160 = 185.6 and 720-396-160 = 164.
		SteerWheelCenter = new Vector2(SteerWheelRect.x + SteerWheelRect.width * 0.5f, Screen.height - SteerWheelRect.y - SteerWheelRect.height * 0.5f);
		SteerWheelAngle = 0;
		//Sound
		if(PlayerPrefs.GetString("Sound") == "FALSE")
		{
			// Only the exact stored string FALSE mutes; any other value turns sound on.
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1f;
		}
	}
	
	void Awake() {
	}
	
	/// <summary>
	/// Swaps the clip on this object's single AudioSource and plays it, so a new mark sound
	/// restarts over one still playing.
	/// </summary>
	public void PlaySound(AudioClip clip) { 
		audio.clip = clip;
		PlayMyAudio();
	}

	void PlayMyAudio()
   {
   audio.Play();
   }
	
	void CheckNextLevel(){
		gameController.NextObjective();
	}
	/// <summary>
	/// Each frame runs in this order: gear animation, health tint, exhaust smoke, timer, speed and
	/// engine pitch, steering and wheel meshes, coasting torque when nothing is touched, per-touch
	/// buttons, then the steering-wheel drag.
	/// </summary>
	void Update(){
		
		if (moveGear) {
			if(gearValPositive){
				// Easing toward 1.2 rather than 1 lets gearVal cross 1 in finite steps and snap.
				// From 0 it takes 29 frames, since 1.2*0.94^29 falls below 0.2. Arriving at 1
				// selects forward.
				gearVal = Mathf.Lerp (gearVal, 1.2f, 0.06f);
				if (gearVal >= 1) {
					gearVal = 1;
					gearValPositive = false;
					reverse = false;
					moveGear = false;
				}
			}
			else{
				// Mirror of the forward case, easing toward -0.2 for 29 frames from 1; arriving at
				// 0 selects reverse.
				gearVal = Mathf.Lerp (gearVal, -0.2f, 0.06f);
				if (gearVal <= 0) {
					gearVal = 0;
					gearValPositive = true;
					reverse = true;
					moveGear = false;
				}
			}
		}
		if (truckHealthLerp) {
			// At 1% per frame the tint needs about 178 frames to go from 0 to 1, since
			// 1.2*0.99^178 is about 0.2.
			truckHealthVal = Mathf.Lerp (truckHealthVal, 1.2f, 0.01f);
			if (truckHealthVal >= 1) {
				truckHealthLerp = false;
				truckHealthVal = 1f;
			}
			truckHealthTexColor = new Color (1f, truckHealthVal, truckHealthVal, 0.50f);
		} 
		
		
		// Reads the previous frame's CurrentSpeed, because it is recomputed further down.
		if(CurrentSpeed <= TopSpeed && CurrentSpeed >=-10f && carON)
		{
			rearSmoke.emit = true;
		}
		else if(rearSmoke.emit)
		{
			rearSmoke.emit = false;
		}
		
		if(CurrentSpeed<0)
		{
			CurrentSpeed = -CurrentSpeed;
		}
		
		if(!levelClear && started)
		{
			GoalTimer -= Time.deltaTime;
		}
		
		// Example: GoalTimer 125.5 gives mins 2, secs 5 and frac 50, formatted as 02:05:50.
		mins = ((int) (GoalTimer/60));
		secs = ((int) (GoalTimer%60));
		frac = ((int) (GoalTimer*100 % 100));
		
		levelTime = string.Format("{0:00}:{1:00}:{2:00}", mins, secs, frac);
		
		// Speed from the front-left wheel's rpm and radius: radius 0.5 at 100 rpm gives
		// 6*0.5*100*60/1000 = 18. It keeps its sign, so the touch code sees negative values when
		// rolling backwards, while carSpeed shows the absolute value as three digits.
		CurrentSpeed = 6*FL.radius*FL.rpm*60/1000;
		CurrentSpeed = Mathf.Round(CurrentSpeed);
		carSpeed = (Mathf.Abs(CurrentSpeed)).ToString("000"); 
		// Pitch runs from 0.75 when stopped to 1.75 at TopSpeed.
		soundManager[EngineSound].pitch = Mathf.Abs(CurrentSpeed/TopSpeed) + 0.75f;
		
		steerAngle = SteerWheelAngle / 20;
		
		FL.steerAngle = steerAngle;
		FR.steerAngle = steerAngle;
		
		if (this.gameObject.name != "Excavator" && this.gameObject.name != "SnowPlow") {
			// Turns rpm into degrees per frame: 120 rpm at a 0.02-second frame is 2*360*0.02 =
			// 14.4 degrees. Every rear mesh follows RR's rpm.
			FR_Transform.Rotate (FR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
			FL_Transform.Rotate (FL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
			
			for (int i = 0, iMax = RearWheel_Transforms.Length; i < iMax; i++)
				RearWheel_Transforms [i].Rotate (RR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
			
			// The mesh yaw is 1.75 times the collider angle, so a 25-degree steer shows as 43.75
			// degrees.
			FR_Transform.localEulerAngles = new Vector3 (FR_Transform.localEulerAngles.x, initialWheelSteerAngleFR + steerAngle * 1.75f, FR_Transform.localEulerAngles.z);
			FL_Transform.localEulerAngles = new Vector3 (FL_Transform.localEulerAngles.x, initialWheelSteerAngleFL + steerAngle * 1.75f, FL_Transform.localEulerAngles.z);
		}
		
		
		//if steering buttons/wheel are not touched put motor toques to zero
		if (Input.touchCount == 0) {
			FL.motorTorque = 0;
			FR.motorTorque = 0;
			RL.motorTorque = 0;
			RR.motorTorque = 0;
			
			//if the truck is still moving Apply some BRAKES to Stop it
			if (CurrentSpeed < TopSpeed ) {
				
				FL.brakeTorque = BrakeTorque / 3;
				FR.brakeTorque = BrakeTorque / 3;
				RL.brakeTorque = BrakeTorque / 3;
				RR.brakeTorque = BrakeTorque / 3;
				
			}else {
				FL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
				FR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
				RL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
				RR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
				
				FL.brakeTorque = BrakeTorque;
				FR.brakeTorque = BrakeTorque;
				RL.brakeTorque = BrakeTorque;
				RR.brakeTorque = BrakeTorque;
			}
			
			haloLight1.enabled = false;
			haloLight2.enabled = false;
			
			
		}
		// Driving buttons respond only during live play after ignition, while the ignition and
		// camera buttons are checked in every state.
		foreach (Touch touch in Input.touches) {
			// check if game is over or level clear or the game is paused
			if (gameController.isGamePlay && !gameController.isGameOver && !gameController.isLevelClear && !gameController.isPause && started) {
				
				//if pause is pressed
				if (touch.phase == TouchPhase.Began) {
					// Pausing hides the buttons, freezes time and mutes all audio.
					if (PauseT.HitTest (touch.position)) {
						
						Buttons.SetActive (false);
						gameController.isPause = true;
						gameController.isGamePlay = false;
						Time.timeScale = 0;
						AudioListener.volume = 0;
					}
				}
				
				//if horn button is pressed
				if (touch.phase == TouchPhase.Began) {
					if (Horn_T.HitTest (touch.position)) {
						
					}
				}
				
				//if gear is pressed
				if (touch.phase == TouchPhase.Began) {
					// A tap counts only when the handle rests at 0 or 1, so taps during the
					// animation are ignored.
					if (gearT.HitTest (touch.position) && !DisableButtons) {
						if (gearVal == 1 || gearVal == 0) {
							moveGear = true;
						} 
					}
				}
				
				//Acc wheel state active
				if (touch.phase == TouchPhase.Stationary) {
					// Torque responds only to a finger held still (Stationary), not to one that is
					// moving. Each such frame adds AccelerationTorque*fixedDeltaTime, for example
					// 1000*0.02 = 20, so torque builds the longer the button is held.
					if (AccTexture.HitTest (touch.position) || AccTouchedTexture.HitTest (touch.position)) {
						
						if (!DisableButtons && carON) {
							
							if (AccTexture.gameObject.activeInHierarchy) {
								AccTexture.gameObject.SetActive (false);
								AccTouchedTexture.gameObject.SetActive (true);
							}
							// Forward below TopSpeed adds torque and releases the brakes, and
							// forward at or above TopSpeed backs torque off and brakes. In
							// reverse, torque goes further negative while CurrentSpeed is at or
							// above ReverseTopSpeed; otherwise torque is zeroed.
							if (CurrentSpeed < TopSpeed && !reverse) {
								Debug.Log ("Acc Tex & Current Speed less than Top Speed");
								FL.motorTorque += AccelerationTorque * Time.fixedDeltaTime;
								FR.motorTorque += AccelerationTorque * Time.fixedDeltaTime;
								RL.motorTorque += AccelerationTorque * Time.fixedDeltaTime;
								RR.motorTorque += AccelerationTorque * Time.fixedDeltaTime;
								
							
								
								FL.brakeTorque = 0;
								FR.brakeTorque = 0;
								RL.brakeTorque = 0;
								RR.brakeTorque = 0;
								
							} else if (CurrentSpeed >= TopSpeed && !reverse) {
								
								Debug.Log ("Acc Tex & Current Speed MORE THAN Top Speed");
								FL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								FR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								RL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								RR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								
								
								FL.brakeTorque = BrakeTorque;
								FR.brakeTorque = BrakeTorque;
								RL.brakeTorque = BrakeTorque;
								RR.brakeTorque = BrakeTorque;
							}
							else if (CurrentSpeed >= ReverseTopSpeed && reverse) {
								Debug.Log ("Acc Tex & Reverse");
								FL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								FR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								RL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								RR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
								
								
								FL.brakeTorque = 0;
								FR.brakeTorque = 0;
								RL.brakeTorque = 0;
								RR.brakeTorque = 0;
							}
							else{
								
								Debug.Log ("This condition exectures");
								FL.motorTorque = 0;
								FR.motorTorque = 0;
								RL.motorTorque = 0;
								RR.motorTorque = 0;
								
							}
							
							// Rolling backwards in forward gear gets half braking, and rolling
							// forwards in reverse gets full braking, overriding the brakes set
							// above.
							if (CurrentSpeed < 0 && !reverse) {
								
								FL.brakeTorque = BrakeTorque / 2;
								FR.brakeTorque = BrakeTorque / 2;
								RL.brakeTorque = BrakeTorque / 2;
								RR.brakeTorque = BrakeTorque / 2;
								
							} else if(CurrentSpeed > 0 && reverse){
								FL.brakeTorque = BrakeTorque;
								FR.brakeTorque = BrakeTorque;
								RL.brakeTorque = BrakeTorque;
								RR.brakeTorque = BrakeTorque;
							}
						}
					}
				}
				
				//Acc wheel state finished
				if (touch.phase == TouchPhase.Ended) {
					// Releasing accelerate zeroes torque and, in forward gear, coasts or brakes as
					// in the no-touch case; in reverse the brake torque is left as it was.
					if (AccTexture.HitTest (touch.position) || AccTouchedTexture.HitTest (touch.position)) {
						if (AccTouchedTexture.gameObject.activeInHierarchy) {
							AccTouchedTexture.gameObject.SetActive (false);
							AccTexture.gameObject.SetActive (true);
						}
						FL.motorTorque = 0;
						FR.motorTorque = 0;
						RL.motorTorque = 0;
						RR.motorTorque = 0;
						
						if (CurrentSpeed < TopSpeed && !reverse) {
							Debug.Log ("No Acceleration && Current Speed LESS");
							
								FL.brakeTorque = BrakeTorque / 3;
								FR.brakeTorque = BrakeTorque / 3;
								RL.brakeTorque = BrakeTorque / 3;
								RR.brakeTorque = BrakeTorque / 3;
							
						} else if (CurrentSpeed >= TopSpeed && !reverse) {
							
							Debug.Log ("No Acceleration & Current Speed MORE");
							FL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
							FR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
							RL.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
							RR.motorTorque -= AccelerationTorque * Time.fixedDeltaTime;
							
							
							FL.brakeTorque = BrakeTorque;
							FR.brakeTorque = BrakeTorque;
							RL.brakeTorque = BrakeTorque;
							RR.brakeTorque = BrakeTorque;
						}
					}
				}
				//Brake wheel state started
				if (touch.phase == TouchPhase.Stationary) {
					// With accelerate and brake held by two fingers, whichever touch comes later
					// in Input.touches sets brakeTorque last.
					if (BrakeTexture.HitTest (touch.position) || BrakeTouchedTexture.HitTest (touch.position)) {
						if (carON) {

							if (!soundManager[BrakeSound].isPlaying) {
								soundManager[BrakeSound].Play();
							}
							if (BrakeTexture.gameObject.activeInHierarchy) {
								BrakeTexture.gameObject.SetActive (false);
								BrakeTouchedTexture.gameObject.SetActive (true);
							}
							
							FL.brakeTorque = BrakeTorque;
							FR.brakeTorque = BrakeTorque;
							RL.brakeTorque = BrakeTorque;
							RR.brakeTorque = BrakeTorque;
							haloLight1.enabled = true;
							haloLight2.enabled = true;
						}
					}
				}
				//brake wheel state finished
				if (touch.phase == TouchPhase.Ended) {
					// Releasing brake clears all brake torque and turns off the brake lights.
					if (BrakeTexture.HitTest (touch.position) || BrakeTouchedTexture.HitTest (touch.position)) {
						if (BrakeTouchedTexture.gameObject.activeInHierarchy)
						{
							BrakeTouchedTexture.gameObject.SetActive(false);
							BrakeTexture.gameObject.SetActive(true);
						}
						FL.brakeTorque = 0;
						FR.brakeTorque = 0;
						RL.brakeTorque = 0;
						RR.brakeTorque = 0;
						haloLight1.enabled = false;
						haloLight2.enabled = false;
					}
				}
			}//Ending bracket of level complete game over pause if
			
		//if carOnButton
		
		if (touch.phase == TouchPhase.Ended) {	
			// Only the first tap starts the engine: it sets started, frees the rigidbody
			// constraints, plays the start clip and schedules the looping engine sound two seconds
			// later.
			if (carON_T.HitTest (touch.position)) {	
				if (!carON) {
					started = true;
					rigidbody.constraints = RigidbodyConstraints.None;
					soundManager [EngineStart].Play ();
					Invoke ("EngineStartSound", 2f);
				}
				
				carON = true;
				carON_T.gameObject.SetActive (false);
				
			} 
		}
			
		//if cameraButton
		
		if (touch.phase == TouchPhase.Ended) {
			if (Camera_T.HitTest (touch.position)) {	
			}
		}
		
		
		
		} //ending bracket of Thouch loop for android devices
		
		//steering wheel rotation
		if (this.WheelTouched) {
			//update wheelpos from oldest touch
			foreach (Touch touch in Input.touches) {
				// Only the finger that grabbed the wheel steers. When it lifts, its last position
				// is still used for this frame.
				if (touch.fingerId == this.touchId) {
					this.touchPos = touch.position;
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						WheelTouched = false;
					}
				}
			}
			//find angle between up vector and direction to touch pos
			var tempAngle = Vector2.Angle (Vector2.up, this.touchPos - SteerWheelCenter);
			
			// Vector2.Angle is unsigned (0 to 180 degrees), so the side of the centre sets the
			// sign. Within 20 pixels of the centre the angle is not applied, but the stored angle
			// still updates.
			if (Vector2.Distance (this.touchPos, SteerWheelCenter) > 20f) {
				if (this.touchPos.x > SteerWheelCenter.x) {
					this.SteerWheelAngle += tempAngle - this.SteerWheelTempAngle;
				} else {
					this.SteerWheelAngle -= tempAngle - this.SteerWheelTempAngle;
				}
			}
			
			//clamp values
			if (this.SteerWheelAngle > SteerMaxAngle) {
				this.SteerWheelAngle = SteerMaxAngle;
			} else if (this.SteerWheelAngle < -SteerMaxAngle) {
				this.SteerWheelAngle = -SteerMaxAngle;
			}
			//store angle
			this.SteerWheelTempAngle = tempAngle;
		}
		//steering wheel not touched, check if some finger hits the wheel
		else {
			foreach (Touch touch in Input.touches) {
				if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)) {
					// The touch y is flipped because SteerWheelRect2 is in GUI coordinates. If
					// several fingers qualify, the last one in the loop takes the wheel.
					if (this.SteerWheelRect2.Contains (new Vector2 (touch.position.x, Screen.height - touch.position.y))) {
						//start
						this.WheelTouched = true;
						// Storing the starting angle makes the first drag frame add zero turn.
						this.SteerWheelTempAngle = Vector2.Angle (Vector2.up, touch.position - SteerWheelCenter);
						this.touchId = touch.fingerId;
					}
				}
			}
		
			//move wheel back to rest position if nothing touching it
			if (!Mathf.Approximately (0f, this.SteerWheelAngle)) {
				// At 600 degrees per second and a 0.016-second frame, the wheel moves 9.6 degrees.
				// It snaps to 0 once less than one step remains, so it cannot overshoot.
				float move = this.WheelBackSpeed * Time.deltaTime;
				//check overshot
				if (Mathf.Abs (move) > Mathf.Abs (this.SteerWheelAngle)) {
					this.SteerWheelAngle = 0f;
				} else if (this.SteerWheelAngle > 0f) {
					this.SteerWheelAngle -= move;
				} else {
					this.SteerWheelAngle += move;
				}
			}
		}
	}
	void CallGameOver()
	{
	}		
	
	/// <summary>
	/// Starts the looping engine only if the car is still on and the sound is not already playing,
	/// then clears the rigidbody constraints again.
	/// </summary>
	void EngineStartSound() {
		if (carON) {
			if (!soundManager[EngineSound].isPlaying) {
				soundManager[EngineSound].Play ();
				soundManager[EngineSound].loop=true;
			}		
		}
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	/// <summary>
	/// Every hit not tagged IgnoreCollision costs 15 health, floored at 0: from 100, six hits leave
	/// 10 and the seventh gives 0. The red tint fade starts only for tags other than trafficCar and
	/// RoadBarrier.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag != "IgnoreCollision") {
			truckHealth -= 15;
			if (collision.gameObject.tag == "trafficCar") {
			} else if (collision.gameObject.tag == "RoadBarrier") {
			} else {
				truckHealthLerp = true;
			}
			truckHealthVal = 0f;
			if (truckHealth < 0f)
				truckHealth = 0f;
		}
		
	}
	
	
	void OnTriggerExit(Collider other) {
		// Flags a red-light crossing on leaving a TrafficLight trigger whose TrafficLights reports
		// true from CheckPlayerPosition with redON set. Only one of the traffic and off-road flags
		// can start while the other is up, and each clears after three seconds.
		if (other.gameObject.tag == "TrafficLight" && other.GetComponent<TrafficLights>().CheckPlayerPosition(transform.position) && other.GetComponent<TrafficLights>().redON && !trafficLightCrossed && !offRoad) {
			trafficLightCrossed = true;
			Invoke ("DisableTrafficMsg", 3f);
		}
	}
	
	void DisableTrafficMsg() {
		trafficLightCrossed = false;
	}
	
	
	
	void OnCollisionStay(Collision other) {
		// The timer is not reset when contact ends, so separate contacts with these two objects
		// add up toward five seconds. Each time it reaches five it fires the off-road flag and
		// restarts from 0.
		if (other.gameObject.name == "Sidewalk2_TurnA" || other.gameObject.name == "Terrain") {
			offRoadTimer += Time.deltaTime;
			if (offRoadTimer >= 5f) {
				if (!trafficLightCrossed && !offRoad) {
					offRoad = true;
					Invoke ("DisableOffRoadTexture", 3f);
				}
				offRoadTimer = 0f;
			}
		}
	}
	
	void DisableOffRoadTexture() {
		offRoad = false;
	}	
	
	//functions to increase/decrease marks
	public void addMarks(int mks) {
		// Adds the marks and shows a green copy of marksDisplay offset from the canvas position,
		// parented to the canvas and removed after two seconds, then plays the add sound.
		marks += mks;
		
		//instaItiate add marks display
		var textPos = new Vector3(mainCanvas.transform.position.x + marksDisplay.rectTransform.rect.width / 2 , mainCanvas.transform.position.y + (marksDisplay.rectTransform.rect.height*1.5f), mainCanvas.transform.position.z);
		var text = (Text) Instantiate (marksDisplay, textPos, mainCanvas.transform.rotation);
		text.text = "+" + mks;
		text.color = Color.green;
		//child of canvas
		text.transform.parent = mainCanvas.transform;
		
		//remove after 2 sec
		Destroy(text.gameObject, 2f);
		
		PlaySound(marksAddFX);
	}
	
	public void adjustMarks(int mks){
		// Changes the total with no popup and no sound.
		marks += mks;
	}
	
	void OnGUI() {
		// The handle's top sits at 0.45h - 0.075h*gearVal, so moving from 1 to 0 lowers it by
		// exactly its own height.
		if (gameController.isGamePlay) {
	
			GUI.color = normalColor;
		
			GUI.DrawTexture(new Rect(Screen.width * 0.907f, Screen.height * 0.45f - Screen.height * 0.075f * gearVal, Screen.width * 0.0375f, Screen.height * 0.075f),gearHandleTex);
		
		}

		GUI.depth = -2;
		
		GUI.skin = skin;
		
		Matrix4x4 tempMatrix = GUI.matrix;
		// The wheel texture is drawn rotated about the rectangle centre plus
		// steeringWheelPivotPos. The saved matrix is then restored so later GUI drawing is not
		// rotated.
		GUIUtility.RotateAroundPivot(SteerWheelAngle, SteerWheelRect.center + steeringWheelPivotPos);
		GUI.DrawTexture(SteerWheelRect, steeringWheelTexture); 
		GUI.matrix = tempMatrix;
	
	}

	public void level_complete(){

		// Setting levelClear first stops the timer before the next objective is requested. On
		// Level_10, reaching 50 marks also stores the game as complete.
		levelClear = true;
		CheckNextLevel ();
		if(Application.loadedLevelName == "Level_10" && marks>=50)
		{
			PlayerPrefs.SetString("GameComplete","TRUE");
		}
		completeLevel ();
	}

	void completeLevel(){
		
		// Grades only when zeroHealth is false; 50 marks or more colours the grade green,
		// otherwise red.
		if (!zeroHealth) {
			LevelCompleted = true;
			levelGrade = Grade();
			if(marks >=50)
			{
				gradeStyle.normal.textColor = Color.green;
			}
			else
			{
				gradeStyle.normal.textColor = Color.red;
			}
			if (levelClearAd) {
				
			}
		//end complete level
		}
	}
	void ActivateButtons()
	{
		// Shows again the buttons that pausing hid.
		Buttons.SetActive (true);
	}
	string Grade()
	{
		// Each integer falls into exactly one band, so a grade is always returned. For example, 75
		// gives B, and any total of 90 or more, including totals above 100, gives A1.
		string Grade=string.Empty;
		
		if(marks >= 90)
		{
			Grade = "A1";
		}
		else
			if(marks >= 80 && marks < 90)
		{
			Grade = "A";
		}
		else
			if(marks >= 70 && marks < 80)
		{
			Grade = "B";
		}
		else
			if(marks >= 60 && marks < 70)
		{
			Grade = "C";
		}
		else
			if(marks >= 50 && marks < 60)
		{
			Grade = "D";
		}
		else
			if(marks < 50)
		{
			Grade = "F";
		}
		return Grade;
	}
}
