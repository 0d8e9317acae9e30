/*
 * Runs one mission scene as a state machine driven by the flags isObjective, isGamePlay, isPause,
 * isGameOver, isLevelClear and isLoading. Awake moves the objective counter to its first step.
 * Start resets time, sound and the stored flags, then reads the level's time limit. Update counts
 * that limit down and reacts to input, and OnGUI draws the screen chosen by the first true flag in
 * its else-if chain. Pause, game over and level clear stop play through Time.timeScale and silence
 * audio through AudioListener.volume. NextObjective is the step counter, and its second step ends
 * the level as cleared.
 */
using UnityEngine;

public class GameControllerScript : MonoBehaviour {
	
	/// <summary>
	/// Decides the objective text, which button object is looked up by name, and where the timer
	/// label is drawn.
	/// </summary>
	public enum MissionType {
		SnowPlow,
		ExcavatorOp,
		TruckDrive,
	}
	
	private GameObject HeavyMachinery;
	public GameObject DestinationPoint;
	
	private GameObject TransporterTruck;
	public CanControlScript TransporterTruckScript;
	    
	public MissionType MissionObj;
	
	/// <summary>
	/// Seconds allowed per level, indexed by the loaded scene's build index, so scenes 0 to 9 each
	/// have an entry; for example, scene 4 gets 340 seconds.
	/// </summary>
	int[] gameTimer = new int[10] {360,360,360,360,340,340,340,280,280,320};
	
	public Transform ExcavationPoint;
	/// <summary>
	/// Counts objective steps and starts at -1, so the call in Awake lands on step 0.
	/// </summary>
	public int nextObjective;
	
	//GUI
	public GUISkin skin;
	public Texture buttonsTexture; 
	public Texture pauseBGTop;
	public Texture pauseBGBottom;
	
	public GameObject Buttons;
	
	//TimeRelated
	float presentLevelTimer;
	/// <summary>
	/// Whole minutes and seconds left, rebuilt every frame into levelTime for the timer label.
	/// </summary>
	int mins, secs; 
	string levelTime;
	
	//GameStates
	public bool isGamePlay;
	public bool isPause;
	public bool isGameOver;
	public bool isLevelClear;
	public bool isObjective;
	public bool isLoading;
	Texture loadingBG;
	
	/// <summary>
	/// Each flag lets its PlayerPrefs key be set to 1 only once per scene load; Start first resets
	/// all three keys to 0.
	/// </summary>
	bool pauseAd;
	bool gameOverAd;
	bool levelClearAd;
	
	/// <summary>
	/// Looks up the on-screen control object by name, which differs for the excavator mission;
	/// Start calls this half a second after loading, and Update repeats the lookup while Buttons is
	/// still null.
	/// </summary>
	public void FindButton() {
		if(MissionObj != MissionType.ExcavatorOp){
			Buttons=GameObject.Find("Buttons(Clone)");
		}else{
			Buttons=GameObject.Find("ExcavatorButtons");
		}
	}
	
	/// <summary>
	/// Runs before Start, so the first objective step, including activating DestinationPoint, is
	/// done before the timer is read.
	/// </summary>
	void Awake () {
		Debug.Log("Awake called");
    	nextObjective = -1;
    	NextObjective();
	}
	
	// Use this for initialization
	void Start () {
		
		// Time.timeScale persists across scene loads, so a reload from the pause or end screens
		// would otherwise start frozen at 0.
		Time.timeScale = 1;
		
		PlayerPrefs.SetInt("Pause",0);
		PlayerPrefs.SetInt("GameOver",0);
		PlayerPrefs.SetInt("LevelClear",0);
		
		// Any stored Sound value other than the exact string FALSE, including no stored value,
		// turns audio on.
		if(PlayerPrefs.GetString("Sound")=="FALSE"){
			AudioListener.volume = 0;
		}else{
			AudioListener.volume = 1;
		}
		Invoke("FindButton",0.5f);
		
		// The level opens on the objective screen, and the countdown does not run until Update
		// sees a key press.
		isGamePlay=false;
		isObjective=true;
		
		loadingBG=Resources.Load("main menu 01",typeof(Texture)) as Texture;
		// For example, scene 7 starts with 280 seconds, which shows as 04:40.
		presentLevelTimer = gameTimer[Application.loadedLevel];
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only gameplay drains the timer; at zero or below it switches to game over and hides the
		// on-screen controls.
		if(isGamePlay){
			presentLevelTimer-=Time.deltaTime;
			if(presentLevelTimer<=0){
				isGameOver=true;
				isGamePlay=false;
				if(Buttons!=null){
					Buttons.SetActive(false);
				}else{
					Buttons=GameObject.Find("Buttons(Clone)");
					if(Buttons!=null){
						Buttons.SetActive(false);
					}
				}
			}
		}else if(isObjective){
			// Any key or tap leaves the objective screen and starts the countdown.
			if(Input.anyKeyDown){
				isObjective=false;
				isGamePlay=true;
			}	
		}
		
		// For example, 125.7 seconds gives mins 2 and secs 5, so levelTime reads 02:05.
		mins= (int) (presentLevelTimer/60);
		secs= (int) (presentLevelTimer%60);
		levelTime= string.Format("{0:00}:{1:00}",mins,secs);
		
		// Escape pauses unless the game is over or the level clear. With timeScale at 0,
		// Time.deltaTime stops, so the countdown freezes until Resume sets it back to 1.
		if(Input.GetKeyDown(KeyCode.Escape) && !isGameOver && !isLevelClear){
			if(Buttons!=null){
				Buttons.SetActive(false);
			}else{
				if(MissionObj != MissionType.ExcavatorOp){
					Buttons=GameObject.Find("Buttons(Clone)");
					if(Buttons!=null){
						Buttons.SetActive(false);
					}
					Debug.Log("Couldn't find it");
				}else{
					Buttons=GameObject.Find("ExcavatorButtons");
					if(Buttons!=null){
						Buttons.SetActive(false);
					}
					Debug.Log("Couldn't find it");
				}
			}
			isPause=true;
			isGamePlay=false;
			Time.timeScale=0;
			AudioListener.volume =0;
		}
		
		// Repeats every frame while an end state holds, and retries the name lookup if Buttons is
		// still null. This fallback searches only the non-excavator name; OnGUI hides the
		// excavator controls itself.
		if(isGameOver || isLevelClear){
			if(Buttons!=null){
				Buttons.SetActive(false);
			}else{
				Buttons=GameObject.Find("Buttons(Clone)");
				if(Buttons!=null){
					Buttons.SetActive(false);
				}
			}
		}
			
	}
	
	void OnGUI(){
		
		// A negative depth draws these screens above OnGUI content from scripts with a higher
		// depth.
		GUI.skin = skin;
		GUI.depth = -10;
		
		// The else-if chain ranks the flags: gameplay first, then the objective screen, pause,
		// game over, level clear and loading.
		if(isGamePlay){
			// Several labels share the Label1 style at different sizes, so its font size is set
			// before each draw; on a screen 1080 pixels high this gives 108.
			skin.customStyles[(int)GUIControl.Label1].fontSize = Screen.height/10;
			
			// The excavator mission draws the timer near the bottom of the screen instead of the
			// top.
			if(MissionObj!=MissionType.ExcavatorOp){
				GUI.Label( new Rect(Screen.width*0.45f, Screen.height*0.02f, 0 ,0),levelTime,skin.customStyles[(int)GUIControl.Label1]);
			}else{
				GUI.Label( new Rect(Screen.width*0.45f, Screen.height*0.85f, 0 ,0),levelTime,skin.customStyles[(int)GUIControl.Label1]);
			}
			
		}else if(isObjective){
			
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), buttonsTexture);
			
			string objective1="Clear the snow and park the Snow Groomer";
			string objective2="Excavate the snow and Dump it in the Truck";
			string objective3="Drive the Dumper Truck to the Dump Location";
			string missionObjective="";
			string levelObjective="Snow Rescue Operation";
			
			skin.customStyles[(int)GUIControl.Label1].fontSize = Screen.height/10;
			// Any mission value not listed falls to the default and shows Error.
			switch(MissionObj){
				case MissionType.SnowPlow:
					missionObjective = objective1;
					break;
				case MissionType.ExcavatorOp:
					missionObjective = objective2;
					break;
				case MissionType.TruckDrive:
					missionObjective = objective3;
					break;
				default:
					missionObjective = "Error";
					break;
			}
			
			GUI.Label( new Rect(Screen.width*0.2f, Screen.height*0.18f, 0 ,0),levelObjective,skin.customStyles[(int)GUIControl.Label1]);
			
			skin.customStyles[(int)GUIControl.Label1].fontSize = Screen.height/20;
			GUI.Label( new Rect(Screen.width*0.2f, Screen.height*0.4f, 0 ,0),missionObjective,skin.customStyles[(int)GUIControl.Label1]);
			
			skin.customStyles[(int)GUIControl.Label1].fontSize = Screen.height/15;
			GUI.Label( new Rect(Screen.width*0.35f, Screen.height*0.8f, 0 ,0),"Tap to Start Playing",skin.customStyles[(int)GUIControl.Label1]);
				
		}else if(isPause){
			
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), buttonsTexture);
			
			if(!pauseAd){
				PlayerPrefs.SetInt("Pause",1);
				pauseAd=true;
			}
			
			// This button has an empty body, so it only draws the pause banner from its style;
			// clicking it does nothing.
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.05f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.BGPause])){
			}
			
			GUI.DrawTexture(new Rect(Screen.width*0.35f,Screen.height*0.2f,Screen.width*0.3f, Screen.height*0.7f), buttonsTexture);
			
			// Resume undoes the pause: time runs again, the controls reappear, and sound returns
			// only if PlayerPrefs has not turned it off.
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.35f,Screen.width*0.2f,Screen.height*0.12f),"" ,skin.customStyles[(int)GUIControl.Resume])){
				Time.timeScale = 1;
				if(Buttons!=null){
					Buttons.SetActive(true);
				}
				if(PlayerPrefs.GetString("Sound")!="FALSE"){
					AudioListener.volume = 1;
				}
				
				isPause=false;
				isGamePlay=true;
				
			}
			
			// Reloads the current scene by build index, which rebuilds this component, so Awake
			// and Start reset all of this state.
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.5f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.Restart])){
				isGamePlay=false;
				isLoading=true;
        		Application.LoadLevel(Application.loadedLevel);
			}

			// Logs the exit event with the scene index as its category, then loads scene 0.
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.65f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.Exit])){
				GoogleAnalyticsV3.instance.LogEvent(Application.loadedLevel.ToString(),"Pause Menu","Exit",1);
				isGamePlay=false;
				isLoading=true;
        		Application.LoadLevel(0);
			}
		}else if(isGameOver){
			
			// Set on every OnGUI pass while this screen shows, which keeps time frozen.
			Time.timeScale = 0;
			AudioListener.volume = 0;
			if(MissionObj == MissionType.ExcavatorOp){
				if(Buttons!=null){
					Buttons.SetActive(false);
				}
			}
			
			if(!gameOverAd){
				PlayerPrefs.SetInt("GameOver",1);
				gameOverAd=true;
			}
			
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.05f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.BGGameOver])){
			}
			
			GUI.DrawTexture(new Rect(Screen.width*0.35f,Screen.height*0.2f,Screen.width*0.3f, Screen.height*0.7f), buttonsTexture);
			
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.35f,Screen.width*0.2f,Screen.height*0.12f),"" ,skin.customStyles[(int)GUIControl.Restart])){
				isGamePlay=false;
				isLoading=true;
        		Application.LoadLevel(Application.loadedLevel);
			}
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.5f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.Exit])){
				GoogleAnalyticsV3.instance.LogEvent(Application.loadedLevel.ToString(),"Game Over Menu","Exit",1);
				isGamePlay=false;
				isLoading=true;
        		Application.LoadLevel(0);
			}
		}else if(isLevelClear){
			Time.timeScale = 0;
			AudioListener.volume = 0;
			if(MissionObj == MissionType.ExcavatorOp){
				if(Buttons!=null){
					Buttons.SetActive(false);
				}
			}
			
			if(!levelClearAd){
				PlayerPrefs.SetInt("LevelClear",1);
				levelClearAd=true;
			}
			
			// Keeps the highest unlocked index and never lowers it: clearing scene 3 raises
			// LevelsUnlocked to 4 only if it was below 4.
			if(PlayerPrefs.GetInt("LevelsUnlocked")<Application.loadedLevel+1){
				PlayerPrefs.SetInt("LevelsUnlocked",Application.loadedLevel+1);
			}
			
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.05f,Screen.width*0.2f,Screen.height*0.15f),"",skin.customStyles[(int)GUIControl.BGLevelComplete])){
			}
			
			GUI.DrawTexture(new Rect(Screen.width*0.35f,Screen.height*0.2f,Screen.width*0.3f, Screen.height*0.7f), buttonsTexture);
			
			// Scene 9 is the last entry in gameTimer, so it gets no Next button.
			if(Application.loadedLevel != 9){
				GoogleAnalyticsV3.instance.LogEvent(Application.loadedLevel.ToString(),"Level Clear","Game Complete",1);
				if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.35f,Screen.width*0.2f,Screen.height*0.12f),"" ,skin.customStyles[(int)GUIControl.Next])){
					isGamePlay=false;
					isLoading=true;
					Application.LoadLevel(Application.loadedLevel+1);
				}
			}
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.5f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.Restart])){
        		Application.LoadLevel(Application.loadedLevel);
			}
			if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.65f,Screen.width*0.2f,Screen.height*0.12f),"",skin.customStyles[(int)GUIControl.Exit])){
				GoogleAnalyticsV3.instance.LogEvent(Application.loadedLevel.ToString(),"Level Clear Menu","Exit",1);
				isGamePlay=false;
				isLoading=true;
        		Application.LoadLevel(0);
			}
		}else if(isLoading){
			
			// Drawn only when every earlier flag in the chain is false; loadingBG is the texture
			// loaded from Resources in Start.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), loadingBG);
			skin.customStyles[(int)GUIControl.Label1].fontSize = Screen.height/10;
			string loadingText="Loading";
			GUI.Label( new Rect(Screen.width*0.7f, Screen.height*0.9f, 0 ,0),loadingText,skin.customStyles[(int)GUIControl.Label1]);
			
		}
		
	}
	
	/// <summary>
	/// Moves one step per call: step 0 prepares the mission, step 1 clears the level and stops
	/// play, and any later call only logs.
	/// </summary>
	public void NextObjective() {
		
		nextObjective += 1;
    	switch (nextObjective) {
			case 0:
				switch(MissionObj){
					case MissionType.SnowPlow:
						Debug.Log("Take the Excavator to the Earth Quake Location");
						// DestinationPoint must be assigned for the snow plow and truck missions,
						// because step 0 activates it.
						DestinationPoint.SetActive(true);
						Buttons=GameObject.Find("Buttons(Clone)");
						break;
					case MissionType.ExcavatorOp:
						break;
					case MissionType.TruckDrive:
						DestinationPoint.SetActive(true);
						break;
					default:
						Debug.Log("Error in Mission Obj");
						break;
				}
        		break;
    		case 1:
				isLevelClear = true;
				isGamePlay=false;
        		break;
    		default:
        		Debug.Log("Problem bro");
        		break;
		}
		
	}
	
	
}
