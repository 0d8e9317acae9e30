/*
 * Drives the excavator from on-screen touch buttons. Start finds the game controller, the button
 * textures under ExcavatorButtons and the sound sources. Update, for each touch during active
 * play, hit-tests every button, plays that part's sound and turns the body, arm, elbow or bucket
 * by a small step scaled by Time.timeScale, within angle limits. Holding the bucket at either end
 * of its travel sets ScoopUp or ScoopDown, which the bucket and truck scripts read to fill and
 * empty the bucket.
 */
using UnityEngine;


public class ExcavatorOperationScript : MonoBehaviour {
	#region Constants

	private const int complete360 = 360;
	
	/// <summary>
	/// Part indices for ExcavatorSounds: 0 swing, 1 arm, 2 elbow, 3 bucket.
	/// </summary>
	private const int LeftRight = 0;
	private const int UpDown    = 1;
	private const int Elbow     = 2;
	private const int Scoop     = 3;
	
	#endregion
	
	#region public Variables

	public GUISkin guiSkin;

	public Transform ExcavatorBodyParent;

	public Transform ExcavatorArmParent;

	public Transform ExcavatorElbow;

	public Transform BucketTransform;

	public AudioSource[] ExcavatorSounds;

	public GameControllerScript gameController;

	private GUITexture PauseT;
	private GUITexture Camera_T;
	#endregion

	public GameObject Buttons;

	/// <summary>
	/// True once the bucket is curled to an x angle of 350 or more while ScoopUp is held;
	/// BucketPickerScript needs it to fill the bucket.
	/// </summary>
	public bool ScoopUp;

	/// <summary>
	/// True once the bucket is tipped to an x angle of 300 or less while ScoopDown is held;
	/// DipperTruckSnowCatch needs it to count a delivered scoop.
	/// </summary>
	public bool ScoopDown;

	private GUITexture UpTex,DownTex,LeftTex,RightTex,PauseTex,CameraTex,ScoopUpTex,ScoopDownTex,ElbowUpTex,ElbowDownTex;

	void Start () {

		// An object named GameController must exist, or GetComponent is called on null and throws.
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript>();
		
		Buttons = GameObject.Find("ExcavatorButtons");

		if (Buttons!=null)
		{
			UpTex         = Buttons.transform.FindChild("Up").GetComponent<GUITexture>();
			DownTex       = Buttons.transform.FindChild("Down").GetComponent<GUITexture>();
			LeftTex       = Buttons.transform.FindChild("Left").GetComponent<GUITexture>();
			RightTex      = Buttons.transform.FindChild("Right").GetComponent<GUITexture>();
			PauseTex      = Buttons.transform.FindChild("Pause").GetComponent<GUITexture>();
			CameraTex     = Buttons.transform.FindChild("Camera").GetComponent<GUITexture>();
			ScoopUpTex    = Buttons.transform.FindChild("ScoopUp").GetComponent<GUITexture>();
			ScoopDownTex  = Buttons.transform.FindChild("ScoopDown").GetComponent<GUITexture>();
			ElbowUpTex    = Buttons.transform.FindChild("ElbowUp").GetComponent<GUITexture>();
			ElbowDownTex  = Buttons.transform.FindChild("ElbowDown").GetComponent<GUITexture>();
		}
		ExcavatorSounds    = GameObject.Find ("SoundManager/ExcavatorSounds").GetComponentsInChildren<AudioSource> ();
		AudioSource[] vehicleSounds = GameObject.Find ("SoundManager/VehicleSounds").GetComponentsInChildren<AudioSource> ();
		foreach (AudioSource vehicleSound in vehicleSounds) {
			vehicleSound.enabled=false;		
		}
		// All vehicle sounds are muted, then only the fourth is re-enabled, so VehicleSounds needs
		// at least four AudioSources.
		vehicleSounds [3].enabled = true;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;

	}

	void Update ()
	{
		foreach (Touch touch  in Input.touches) 
		{
			// Touches do nothing while paused, game over, level clear or out of gameplay.
			if(gameController.isGamePlay && !gameController.isGameOver && !gameController.isLevelClear && !gameController.isPause)
			{
				// Pause reacts only when a touch begins; every other button acts on each frame the
				// touch stays on it, so holding moves a part continuously.
				if (touch.phase == TouchPhase.Began && PauseTex.HitTest (touch.position)) 
				{			
					if (Buttons!=null) 
					{
						Buttons.SetActive(false);
					}
					gameController.isPause  = true;
					gameController.isGamePlay = false;
				}

				if (LeftTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [LeftRight].isPlaying) 
					{
						ExcavatorSounds [LeftRight].Play ();
					}
					// Half a degree per frame per touch, scaled by timeScale, so at timeScale 0
					// nothing turns.
					ExcavatorBodyParent.Rotate(Vector3.down * Time.timeScale* 0.5f);
				}

				if (RightTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [LeftRight].isPlaying) 
					{
						ExcavatorSounds [LeftRight].Play ();
					}

					ExcavatorBodyParent.Rotate(Vector3.up * Time.timeScale* 0.5f);
				}

				if (DownTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [UpDown].isPlaying) 
					{
						ExcavatorSounds [UpDown].Play ();
					}
					// The limit is checked before rotating, so the arm can pass it by one step,
					// e.g. 357.9 becomes 358.15; localEulerAngles wraps at 360, so the arm's range
					// is 320 to about 358.
					if(ExcavatorArmParent.localEulerAngles.x < 358)
					ExcavatorArmParent.Rotate(Vector3.right* Time.timeScale* 0.25f);
				}	

				if (UpTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [UpDown].isPlaying) 
					{
						ExcavatorSounds [UpDown].Play ();
					}
					if(ExcavatorArmParent.localEulerAngles.x >320)
					ExcavatorArmParent.Rotate(Vector3.left* Time.timeScale* 0.25f);
				}

				if (ScoopUpTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [Scoop].isPlaying) 
					{
						ExcavatorSounds [Scoop].Play ();
					}
					// Each press turns the bucket 0.75 degrees and clears both flags; only a press
					// made at 350 or beyond sets ScoopUp, e.g. 349.5 steps to 350.25 and the next
					// press sets it.
					if(BucketTransform.localEulerAngles.x  < 350)
					{
						BucketTransform.Rotate(Vector3.right * Time.timeScale* 0.75f);
						ScoopDown = false;
						ScoopUp = false;
					}
					else
					{
						ScoopUp = true;
					}
				}

				if (ScoopDownTex.HitTest (touch.position)) 
				{
					if (!ExcavatorSounds [Scoop].isPlaying) 
					{
						ExcavatorSounds [Scoop].Play ();
					}
					// Same as scooping up, towards the 300 degree limit.
					if(BucketTransform.localEulerAngles.x > 300)
					{
						BucketTransform.Rotate(Vector3.left * Time.timeScale* 0.75f);
						ScoopUp = false;
						ScoopDown = false;
					}
					else
					{
						ScoopDown = true;
					}
				}

				if (ElbowUpTex.HitTest (touch.position)) 
				{
					
					if (!ExcavatorSounds [Elbow].isPlaying) 
					{
						ExcavatorSounds [Elbow].Play ();
					}
					// The elbow is kept between 275 and 355 degrees, with the same one-step
					// overshoot.
					if(ExcavatorElbow.localEulerAngles.x > 275)
					ExcavatorElbow.Rotate(Vector3.left * Time.timeScale* 0.5f);
				}

				if (ElbowDownTex.HitTest (touch.position)) 
				{
					
					if (!ExcavatorSounds [Elbow].isPlaying) 
					{
						ExcavatorSounds [Elbow].Play ();
					}
					if(ExcavatorElbow.localEulerAngles.x < 355)
					ExcavatorElbow.Rotate(Vector3.right* Time.timeScale* 0.5f);
				}
			}
		}

	}
	
}
