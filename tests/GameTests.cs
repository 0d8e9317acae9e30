// Each job of ../shared/JOBS.md through the example's scene and typed input, then the rules that the
// jobs rest on. The engine stand-in keeps static state, so the tests run one at a time.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameControllerScript.MissionType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through scripted lines (taps, touches with a phase, key presses, clicks, waits,
/// messages sent to named objects, and collision or trigger events) and checks the resulting flags,
/// drawn GUI items, sounds, saved preferences and transforms. Start stores the sound preference and
/// loads a level with its mission, and Play hands the lines to Program.Play in order. The small
/// lookups then read scene objects by name or by component. A trailing "*n" repeats a line n times,
/// and the frame counts below fit a 0.02 s step. Preferences such as LevelsUnlocked are set first
/// by the tests that read them.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Touches are "touch x y Phase" in an 800 by 480 screen. Tap hits the centre. The engine
	/// starts when its button is released (Ended), and the pedals act only while held (Stationary),
	/// so they are repeated once per frame.
	/// </summary>
	const string Tap = "touch 400 240 Began", EngineOn = "touch 410 50 Ended", Acc = "touch 740 80 Stationary", Brake = "touch 640 65 Stationary";
	/// <summary>
	/// The bucket's up and down controls share x 730 and differ only in height.
	/// </summary>
	const string ScoopUp = "touch 730 300 Stationary", ScoopDown = "touch 730 160 Stationary";

	/// <summary>
	/// The preference is stored before Level.Start so that the level begins with it. "FALSE" is the
	/// value that keeps the game muted, as the sound-off test shows.
	/// </summary>
	static void Start(GameControllerScript.MissionType mission, int level = 0, string sound = "")
	{
		PlayerPrefs.SetString("Sound", sound);
		Level.Start(level, mission);
	}

	/// <summary>
	/// Lines run strictly in order, so a later wait or touch sees the state left by the earlier
	/// ones.
	/// </summary>
	static void Play(params string[] lines)
	{
		foreach (var line in lines)
			Program.Play(line);
	}

	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// Reads instance fields, private ones included, that the scripts expose only by name. An
	/// unknown name makes GetField return null and the call throw.
	/// </summary>
	static T Field<T>(object script, string name) => (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
	static GameControllerScript Game => Find<GameControllerScript>("GameController");
	/// <summary>
	/// Picks the vehicle by its component instead of by name, because it is SnowPlow in one mission
	/// and TipperDumpTruckPrefab in another. First throws if no object carries the script.
	/// </summary>
	static CanControlScript Car => Engine.scene.Select(g => g.GetComponent<CanControlScript>()).First(c => c != null);
	static ExcavatorOperationScript Digger => Find<ExcavatorOperationScript>("Excavator");
	/// <summary>
	/// Returns null when nothing with that text was drawn. Most tests run "show" first, so the GUI
	/// items exist before they are looked up.
	/// </summary>
	static Drawn Drew(string text) => GUI.drawn.Find(d => d.text == text);
	static AudioSource Sound(string name) => Find<AudioSource>("SoundManager/" + name);

	[Theory]
	[InlineData(SnowPlow, "Clear the snow and park the Snow Groomer")]
	[InlineData(ExcavatorOp, "Excavate the snow and Dump it in the Truck")]
	[InlineData(TruckDrive, "Drive the Dumper Truck to the Dump Location")]
	public void Intro_ShowsTheMissionObjective_AndATapStartsPlay(GameControllerScript.MissionType mission, string objective)
	{
		Start(mission);
		Play("show");
		Assert.NotNull(Drew(objective));
		Assert.NotNull(Drew("Tap to Start Playing"));
		Play(Tap);
		Assert.True(Game.isGamePlay);
		Assert.False(Game.isObjective);
	}

	[Fact]
	public void Countdown_StartsFromTheLevelsTime_AtTheTop_AndEndsTheGameAtZero()
	{
		Start(SnowPlow, 4);
		Play(Tap, "wait 1");
		// Level 4 shows 05:39 one second in, so its clock started at 340 s. At y = 480 × 0.02 =
		// 9.6 it sits at the top, and the 340 s wait drains it.
		Assert.Equal(480 * 0.02f, Drew("05:39").rect.y);
		Play("wait 340");
		Assert.True(Game.isGameOver);
		Assert.False(Game.isGamePlay);
		// The vehicle buttons are removed when time runs out, not just hidden.
		Assert.Null(GameObject.Find("Buttons(Clone)"));
	}

	[Fact]
	public void Countdown_ForTheExcavator_IsDrawnAtTheBottom()
	{
		Start(ExcavatorOp, 9);
		Play(Tap, "wait 1");
		// Level 9 starts at 320 s, since 05:19 shows after 1 s. The excavator draws it at y = 480
		// × 0.85 = 408, near the bottom.
		Assert.Equal(480 * 0.85f, Drew("05:19").rect.y);
	}

	[Fact]
	public void Pause_EscapeFreezesAndMutes_ResumeBringsTimeSoundAndButtonsBack()
	{
		Start(SnowPlow);
		Play(Tap, "wait 1", "key Escape");
		Assert.True(Game.isPause);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(GameObject.Find("Buttons(Clone)"));
		// The pause menu's buttons sit at x 400 and y 190 (resume), 260 (restart) and 330 (exit).
		// Resuming restores time scale, volume and buttons together.
		Play("wait 1", "click 400 190");
		Assert.True(Game.isGamePlay);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.NotNull(GameObject.Find("Buttons(Clone)"));
	}

	[Fact]
	public void Pause_TheOnScreenButtons_OfTheVehicleAndTheExcavator()
	{
		Start(SnowPlow);
		// The pause button at 765,445 (lower right) works for the vehicle after the engine starts,
		// and again for the excavator once it is switched on.
		Play(Tap, EngineOn, "touch 765 445 Began");
		Assert.True(Game.isPause);
		Assert.Equal(0, Time.timeScale);
		Start(ExcavatorOp);
		Play(Tap, "send Excavator SwitchToExcavator", "touch 765 445 Began");
		Assert.True(Game.isPause);
		Assert.Null(GameObject.Find("ExcavatorButtons"));
	}

	[Fact]
	public void Pause_RestartReloadsTheLevel_ExitGoesToLevelZero()
	{
		Start(SnowPlow, 2);
		var before = Game;
		Play(Tap, "key Escape", "click 400 260");
		Assert.Equal(2, Application.loadedLevel);
		// Restart loads a fresh GameController, so the reference taken before the click differs
		// from the new one.
		Assert.NotSame(before, Game);
		Play("show");
		Assert.True(Game.isObjective);
		Play(Tap, "key Escape", "click 400 330");
		Assert.Equal(0, Application.loadedLevel);
		// Exit loads level index 0, whose scene is named Level_1.
		Assert.Equal("Level_1", Application.loadedLevelName);
	}

	[Fact]
	public void GameOver_MenuRestartsOrExits()
	{
		Start(SnowPlow, 7);
		// Once level 7's clock has run out, Escape brings the game-over menu instead of pausing,
		// and the sound stays muted.
		Play(Tap, "wait 280", "key Escape", "show");
		Assert.NotNull(Drew("BGGameOver"));
		Assert.Equal(0, AudioListener.volume);
		Play("click 400 190", "show");
		Assert.Equal(7, Application.loadedLevel);
		Assert.True(Game.isObjective);
		Play(Tap, "wait 280", "click 400 260");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LevelClear_UnlocksTheNextLevel_AndNextLoadsIt()
	{
		// The unlock count is reset, so that clearing level index 3 can be seen to raise it to 4
		// (index plus one).
		PlayerPrefs.SetInt("LevelsUnlocked", 0);
		Start(SnowPlow, 3);
		Play(Tap, "send GameController NextObjective", "key Escape", "show");
		Assert.True(Game.isLevelClear);
		Assert.False(Game.isPause);
		Assert.Equal(4, PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelClear"));
		Assert.NotNull(Drew("Next"));
		Play("click 400 190");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void LevelClear_OnlyEverRaisesTheUnlock_AndOffersNoNextOnLevel9()
	{
		// Starting from 8, clearing level 3 leaves 8, so the stored value is never lowered.
		// Clearing level 9 raises it to 10 and offers Restart but no Next.
		PlayerPrefs.SetInt("LevelsUnlocked", 8);
		Start(SnowPlow, 3);
		Play(Tap, "send GameController NextObjective");
		Assert.Equal(8, PlayerPrefs.GetInt("LevelsUnlocked"));
		Start(SnowPlow, 9);
		Play(Tap, "send GameController NextObjective", "show");
		Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.Null(Drew("Next"));
		Assert.NotNull(Drew("Restart"));
	}

	[Fact]
	public void SoundOff_KeepsTheGameMuted_ThroughEngineStartAndResume()
	{
		Start(SnowPlow, 0, "FALSE");
		Play(Tap, EngineOn);
		Assert.Equal(0, AudioListener.volume);
		Play("key Escape", "click 400 190");
		Assert.True(Game.isGamePlay);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void VehicleSetUp_ButtonsFontSizesAndSteeringWheel()
	{
		Start(TruckDrive);
		Play("show");
		Assert.NotNull(GameObject.Find("Buttons(Clone)/CarON"));
		Assert.Null(GameObject.Find("Buttons(Clone)/AccTouched"));
		Assert.Equal(20, Car.marksStyle.fontSize);
		Assert.Equal(36, Car.skin.customStyles[0].fontSize);
		// The wheel's 200-pixel box ends at 264 + 200 = 464, 16 pixels above the bottom, matching
		// its 16-pixel left margin.
		Assert.Equal(new Rect(16, 264, 200, 200), Drew("steeringWheel").rect);
		Assert.Equal(RigidbodyConstraints.None, Car.rigidbody.constraints);
	}

	[Fact]
	public void EngineStart_ReleasesTheBody_AndTheEngineLoopFollows2sLater()
	{
		Start(SnowPlow);
		// No Tap is sent first, so the engine starts even while the objective screen is up.
		Play(EngineOn);
		Assert.True(Car.carON);
		Assert.True(CanControlScript.started);
		Assert.True(Sound("VehicleSounds/EngineStart").isPlaying);
		Assert.Null(GameObject.Find("Buttons(Clone)/CarON"));
		// The engine loop starts between 1.9 s and 2.1 s after EngineStart, that is, at about 2 s.
		Play("wait 1.9");
		Assert.False(Sound("VehicleSounds/Engine").isPlaying);
		Play("wait 0.2");
		Assert.True(Sound("VehicleSounds/Engine").isPlaying);
		Assert.True(Sound("VehicleSounds/Engine").loop);
	}

	[Fact]
	public void Pedals_AccReachesTopSpeed_BrakeSlowsWithSoundAndLights()
	{
		Start(SnowPlow);
		// 150 held frames (3 s) bring the speed near its top of about 40. The Acc button is
		// swapped for its touched image while held.
		Play(Tap, EngineOn, Acc + " *150");
		Assert.InRange(Car.CurrentSpeed, 36, 44);
		Assert.NotNull(GameObject.Find("Buttons(Clone)/AccTouched"));
		Assert.Null(GameObject.Find("Buttons(Clone)/Acc"));
		// The accelerator is released first. Five brake frames cut the speed while the brake sound
		// and halo1 come on, and twenty more bring it to exactly 0.
		Play("touch 740 80 Ended", Brake + " *5");
		Assert.InRange(Car.CurrentSpeed, 1, 35);
		Assert.True(Sound("VehicleSounds/Brake").isPlaying);
		Assert.True(Find<Halo>("halo1").enabled);
		Assert.NotNull(GameObject.Find("Buttons(Clone)/BrakeTouched"));
		Play(Brake + " *20");
		Assert.Equal(0, Car.CurrentSpeed);
	}

	[Fact]
	public void Pedals_InReverse_AccDrivesBackUpToReverseTopSpeed()
	{
		Start(SnowPlow);
		// The gear lever at 740,240 is tapped. The switch to reverse lands within the following
		// second, and the held accelerator then drives backwards to about −17.
		Play(Tap, EngineOn, "touch 740 240 Began", "wait 1", Acc + " *150");
		Assert.True(Car.reverse);
		Assert.InRange(Car.CurrentSpeed, -19, -15);
	}

	[Fact]
	public void Gear_MovesTheLeverToReverseAndBack_AndTheHandleIsDrawnAtTheRight()
	{
		Start(SnowPlow);
		Play(Tap, EngineOn, "touch 740 240 Began", "show");
		Assert.False(Car.reverse);
		// Before the shift the handle is drawn at x = 800 × 0.907 = 725.6. After the shift it is
		// at y = 480 × 0.45 = 216.
		Assert.Equal(800 * 0.907f, Drew("GearHandleTex").rect.x);
		Play("wait 1", "show");
		Assert.True(Car.reverse);
		Assert.Equal(480 * 0.45f, Drew("GearHandleTex").rect.y);
		// Two taps and a second's wait are enough to bring the gear back to forward.
		Play("touch 740 240 Began", "touch 740 240 Began", "wait 1");
		Assert.False(Car.reverse);
	}

	[Fact]
	public void SteeringWheel_TurnsTheWheelsAndTheTrucksMeshes_AndIsDrawnRotated()
	{
		Start(TruckDrive);
		// Touches have y measured from the bottom, so the wheel's centre is at 116,116. A drag
		// from 100 above it to 100 right of it turns the wheel 90°, the front wheel 90 / 20 = 4.5°
		// and the truck's FR mesh 4.5 × 1.75 = 7.875°.
		Play(Tap, "touch 116 216 Began", "touch 216 116 Moved", "show");
		Assert.Equal(90, Car.FL.steerAngle * 20, 3);
		Assert.Equal(90 / 20f * 1.75f, Find<Transform>("FR_Transform").localEulerAngles.y, 3);
		Assert.Equal(90, Drew("steeringWheel").rotation, 3);
	}

	[Fact]
	public void SteeringWheel_ClampsAtSteerMaxAngle_AndSpringsBack()
	{
		Start(SnowPlow);
		// The drag goes around the centre through six quarter turns (540°), and SteerWheelAngle is
		// held at 500.
		Play(Tap, "touch 216 116 Began", "touch 117 16 Moved", "touch 16 116 Moved", "touch 115 216 Moved", "touch 216 116 Moved", "touch 117 16 Moved", "touch 16 116 Moved");
		Assert.Equal(500, Field<float>(Car, "SteerWheelAngle"));
		Play("touch 16 116 Ended", "show");
		// After release, one 0.02 s frame returns the wheel 600 × 0.02 = 12°, giving 488. A second
		// later the wheels are straight.
		Assert.Equal(500 - 600 * 0.02f, Drew("steeringWheel").rotation, 3);
		Play("wait 1");
		Assert.Equal(0, Car.FL.steerAngle);
	}

	[Fact]
	public void Speed_ComesFromWheelRpm_AndSetsEnginePitchAndSmoke()
	{
		Start(SnowPlow);
		Play(Tap, EngineOn, Acc + " *20");
		float rpm = Car.FL.rpm;
		bool smoke = Car.rearSmoke.emit;
		Play(Acc);
		// Speed comes from the front-left rpm read one frame earlier. For example, an rpm of 200
		// gives round(6 × 0.5 × 200 × 60 / 1000) = 36.
		Assert.Equal(Mathf.Round(6 * 0.5f * rpm * 60 / 1000), Car.CurrentSpeed);
		// Pitch rises with speed: at 40 it is 40 / 40 + 0.75 = 1.75. carSpeed is the speed padded
		// to three digits, such as "040".
		Assert.Equal(Car.CurrentSpeed / 40 + 0.75f, Sound("VehicleSounds/Engine").pitch, 3);
		Assert.Equal(Car.CurrentSpeed.ToString("000"), Field<string>(Car, "carSpeed"));
		Assert.True(smoke && Car.rearSmoke.emit);
	}

	[Fact]
	public void GoalTimer_RunsAfterTheEngineStarts_AndStopsAtLevelComplete()
	{
		Start(SnowPlow);
		Play(Tap, "wait 1");
		// GoalTimer stays at 180 until the engine starts, then drops in real seconds. After 1.5 s
		// it reads 178.5, shown as "02:58:" plus a fraction.
		Assert.Equal(180, Car.GoalTimer);
		Play(EngineOn, "wait 1.5");
		Assert.Equal(178.5f, Car.GoalTimer, 2);
		Assert.StartsWith("02:58:", Field<string>(Car, "levelTime"));
		Play("send SnowPlow level_complete");
		float stopped = Car.GoalTimer;
		// Time scale is forced back to 1, so that an unchanged timer shows the clock was stopped
		// and not merely frozen.
		Time.timeScale = 1;
		Play("show");
		Assert.Equal(stopped, Car.GoalTimer);
	}

	[Fact]
	public void Damage_Costs15AHit_FlashesRedButNotForTrafficOrBarriers()
	{
		Start(SnowPlow);
		// Traffic and barrier hits still cost 15 each (100 − 30 = 70), but only other hits set the
		// red flash.
		Play("hit SnowPlow trafficCar", "hit SnowPlow RoadBarrier");
		Assert.Equal(70, Field<float>(Car, "truckHealth"));
		Assert.False(Field<bool>(Car, "truckHealthLerp"));
		Play("hit SnowPlow Wall");
		Assert.True(Field<bool>(Car, "truckHealthLerp"));
	}

	[Fact]
	public void Damage_IgnoresIgnoreCollision_AndClampsAtZero()
	{
		Start(SnowPlow);
		Play("hit SnowPlow IgnoreCollision");
		Assert.Equal(100, Field<float>(Car, "truckHealth"));
		// Six wall hits leave 100 − 90 = 10. The seventh would give −5 but leaves 0.
		Play("hit SnowPlow Wall *6");
		Assert.Equal(10, Field<float>(Car, "truckHealth"));
		Play("hit SnowPlow Wall");
		Assert.Equal(0, Field<float>(Car, "truckHealth"));
	}

	[Fact]
	public void RedLight_LeavingItsTriggerPastTheLight_FlagsFor3s()
	{
		Start(SnowPlow);
		// The car starts past the light, so leaving the red trigger flags a crossing, which clears
		// after 3 s.
		Play(Tap, "exit SnowPlow RedLight");
		Assert.True(Car.trafficLightCrossed);
		Play("wait 3");
		Assert.False(Car.trafficLightCrossed);
	}

	[Fact]
	public void RedLight_NotWhenGreen_NorWhenBackingOutBeforeTheLight()
	{
		Start(SnowPlow);
		Play(Tap, "exit SnowPlow GreenLight");
		Assert.False(Car.trafficLightCrossed);
		// At z −10 the car is before the light, so leaving the red trigger then is not a crossing.
		Car.transform.position = new Vector3(0, 0, -10);
		Play("exit SnowPlow RedLight");
		Assert.False(Car.trafficLightCrossed);
	}

	[Fact]
	public void OffRoad_FlagsFor3sAfter5sOfContact_AddingSeparateStretches()
	{
		Start(SnowPlow);
		// Contact time adds up across surfaces and pauses. 200 Terrain frames plus 49 sidewalk
		// frames make 249 × 0.02 = 4.98 s, which is not flagged. Two more frames make 251, passing
		// 5 s.
		Play(Tap, "stay SnowPlow Terrain *200", "wait 1", "stay SnowPlow Sidewalk2_TurnA *49");
		Assert.False(Car.offRoad);
		Play("stay SnowPlow Sidewalk2_TurnA *2");
		Assert.True(Car.offRoad);
		Play("wait 3");
		Assert.False(Car.offRoad);
	}

	[Fact]
	public void Marks_AddShowsAGreenPlusFor2sWithSound_AdjustIsSilent()
	{
		Start(SnowPlow);
		// addMarks shows "+10" in green with the MarksAdd clip for 2 s. adjustMarks then adds 5
		// (10 + 5 = 15) with neither sound nor display.
		Play(Tap, "send SnowPlow addMarks 10");
		var shown = Find<UnityEngine.UI.Text>("Canvas/MarksDisplay(Clone)");
		Assert.Equal("+10", shown.text);
		Assert.Equal(Color.green, shown.color);
		Assert.Equal("Sounds/MarksAdd", Car.audio.clip.name);
		Assert.True(Car.audio.isPlaying);
		Play("wait 2");
		Assert.Null(GameObject.Find("MarksDisplay(Clone)"));
		Car.audio.Stop();
		Play("send SnowPlow adjustMarks 5");
		Assert.Equal(15, Field<int>(Car, "marks"));
		Assert.False(Car.audio.isPlaying);
		Assert.Null(GameObject.Find("MarksDisplay(Clone)"));
	}

	[Fact]
	public void LevelComplete_GradesAndBringsTheLevelClearMenu()
	{
		PlayerPrefs.SetInt("LevelsUnlocked", 0);
		Start(TruckDrive, 1);
		// 85 marks grade as A in green, and clearing level index 1 unlocks 2.
		Play(Tap, "send TipperDumpTruckPrefab adjustMarks 85", "send TipperDumpTruckPrefab level_complete", "show");
		Assert.Equal("A", Field<string>(Car, "levelGrade"));
		Assert.Equal(Color.green, Car.gradeStyle.normal.textColor);
		Assert.True(Game.isLevelClear);
		Assert.NotNull(Drew("BGLevelComplete"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
	}

	/// <summary>
	/// The cases sit on band edges: 90 is the lowest A1, 70 the lowest B, 50 the lowest D. Below 50
	/// the grade is F in red.
	/// </summary>
	[Theory]
	[InlineData(90, "A1", true)]
	[InlineData(89, "A", true)]
	[InlineData(70, "B", true)]
	[InlineData(69, "C", true)]
	[InlineData(50, "D", true)]
	[InlineData(49, "F", false)]
	[InlineData(-5, "F", false)]
	public void LevelComplete_GradeBandsAndColours(int marks, string grade, bool green)
	{
		Start(SnowPlow);
		Play(Tap, "send SnowPlow adjustMarks " + marks, "send SnowPlow level_complete");
		Assert.Equal(grade, Field<string>(Car, "levelGrade"));
		Assert.Equal(green ? Color.green : Color.red, Car.gradeStyle.normal.textColor);
	}

	[Theory]
	[InlineData(9, 50, "TRUE")]
	[InlineData(9, 49, "")]
	[InlineData(8, 90, "")]
	public void LevelComplete_SavesGameCompleteOnlyOnLevel10With50Marks(int level, int marks, string saved)
	{
		// Cleared first, so that a "TRUE" saved by an earlier case cannot make a later case pass.
		PlayerPrefs.SetString("GameComplete", "");
		Start(SnowPlow, level);
		Play(Tap, "send SnowPlow adjustMarks " + marks, "send SnowPlow level_complete");
		Assert.Equal(saved, PlayerPrefs.GetString("GameComplete"));
	}

	[Fact]
	public void DestoryButtons_RemovesTheVehiclesButtons()
	{
		Start(SnowPlow);
		Play(Tap, "send SnowPlow DestoryButtons");
		Assert.Null(GameObject.Find("Buttons(Clone)"));
		// The scene list is checked as well, to show the buttons are gone and not only unfindable
		// by name.
		Assert.DoesNotContain(Engine.scene, g => g.name == "Buttons(Clone)");
	}

	[Fact]
	public void ExcavatorControls_MoveTheParts_WithTheirSounds()
	{
		Start(ExcavatorOp);
		// Each control is held 10 frames. Angles read back in the 0–360 range, so small negative
		// turns show up near 360.
		Play(Tap, "send Excavator SwitchToExcavator", "touch 50 230 Stationary *10", "touch 120 300 Stationary *10", "touch 630 160 Stationary *10", ScoopUp + " *10");
		Assert.Equal(355, Digger.ExcavatorBodyParent.localEulerAngles.y, 3);
		Assert.Equal(337.5f, Digger.ExcavatorArmParent.localEulerAngles.x, 3);
		Assert.Equal(320, Digger.ExcavatorElbow.localEulerAngles.x, 3);
		Assert.Equal(327.5f, Digger.BucketTransform.localEulerAngles.x, 3);
		foreach (var part in new[] { "Swing", "Arm", "Elbow", "Bucket" })
			Assert.True(Sound("ExcavatorSounds/" + part).isPlaying);
	}

	[Fact]
	public void ExcavatorControls_StopAtTheirLimits_AndReportScoopUpAndDownThere()
	{
		Start(ExcavatorOp);
		// 200 frames drive the arm and elbow to their limits (320 and 275). ScoopUp stays false
		// for the first 40 bucket frames and turns true on the 41st.
		Play(Tap, "send Excavator SwitchToExcavator", "touch 120 300 Stationary *200", "touch 630 300 Stationary *200", ScoopUp + " *40");
		Assert.Equal(320, Digger.ExcavatorArmParent.localEulerAngles.x, 3);
		Assert.Equal(275, Digger.ExcavatorElbow.localEulerAngles.x, 3);
		Assert.False(Digger.ScoopUp);
		Play(ScoopUp);
		Assert.True(Digger.ScoopUp);
		// The opposite limits are 358 and 355. The bucket reports ScoopDown only on its 68th
		// frame, at 299.75°.
		Play("touch 120 160 Stationary *200", "touch 630 160 Stationary *200", ScoopDown + " *67");
		Assert.Equal(358, Digger.ExcavatorArmParent.localEulerAngles.x, 3);
		Assert.Equal(355, Digger.ExcavatorElbow.localEulerAngles.x, 3);
		Assert.False(Digger.ScoopUp);
		Assert.False(Digger.ScoopDown);
		Play(ScoopDown);
		Assert.Equal(299.75f, Digger.BucketTransform.localEulerAngles.x, 3);
		Assert.True(Digger.ScoopDown);
	}

	[Fact]
	public void ModeSwitch_BothOffAtStart_ThenExcavator_ThenDriving()
	{
		// After the tap neither script runs until SwitchToExcavator. DrivingMode plus the engine
		// button then hands control to the vehicle and releases its body.
		Start(ExcavatorOp);
		Play(Tap);
		Assert.False(Digger.enabled);
		Assert.False(Car.enabled);
		Play("send Excavator SwitchToExcavator");
		Assert.True(Digger.enabled);
		Assert.False(Car.enabled);
		Play("send Excavator DrivingMode", EngineOn);
		Assert.True(Car.enabled);
		Assert.True(Car.carON);
		Assert.Equal(RigidbodyConstraints.None, Car.rigidbody.constraints);
		Assert.NotNull(GameObject.Find("Buttons(Clone)"));
	}

	[Fact]
	public void Bucket_TakesSnowOncePerScoop_HalvingThePile()
	{
		Start(ExcavatorOp);
		// 41 frames reach ScoopUp, as in the limits test. The bucket fills once, and 20 further
		// frames do not halve the pile again.
		Play(Tap, "send Excavator SwitchToExcavator", "enter BucketTransform SnowPile1", ScoopUp + " *41");
		var bucket = Find<BucketPickerScript>("BucketTransform");
		Assert.True(bucket.bucketFull);
		Assert.NotNull(GameObject.Find("ImaginarySnow"));
		Play(ScoopUp + " *20");
		Assert.Equal(new Vector3(2, 2, 2), GameObject.Find("SnowPile1").transform.localScale);
	}

	[Fact]
	public void Truck_CountsOnceADump_AndClearsTheLevel4sAfterTheLast()
	{
		Start(ExcavatorOp);
		// One dump counts once and empties the bucket. The snow bar, half the screen wide when
		// full, grows by a third: 800 × 0.5 / 3 ≈ 133.3.
		Play(Tap, "send Excavator SwitchToExcavator", "enter BucketTransform SnowPile1", ScoopUp + " *41", "enter TipperDumpTruckPrefab ImaginarySnow", ScoopDown + " *100", "show");
		var truck = Find<DipperTruckSnowCatch>("TipperDumpTruckPrefab");
		Assert.Equal(1, Field<int>(truck, "excavateCounter"));
		Assert.Equal(800 * 0.5f / 3, Drew("snowBar").rect.width, 3);
		Assert.False(Find<BucketPickerScript>("BucketTransform").bucketFull);
		Play("wait 1.5");
		Assert.NotNull(GameObject.Find("TipperDumpTruckPrefab/TruckSnow"));
		Assert.Null(GameObject.Find("ImaginarySnow"));
		// Two more scoop cycles bring the count to 3. The level clears between 3.9 s and 4.1 s
		// later, that is, at about 4 s.
		Play(ScoopUp + " *70", ScoopDown + " *70", ScoopUp + " *70", ScoopDown + " *70", "wait 3.9");
		Assert.Equal(3, Field<int>(truck, "excavateCounter"));
		Assert.False(Game.isLevelClear);
		Play("wait 0.2");
		Assert.True(Game.isLevelClear);
	}

	[Fact]
	public void Cameras_CycleZeroOneTwoZero_WithSnowAboveEach()
	{
		Start(SnowPlow);
		Play("show");
		var cameras = Find<CameraChangeScript>("Cameras").cameraArray;
		// Only camera 0 is on at start, and camera 1's snow effect sits 10 units above it.
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cameras, c => c.enabled && c.gameObject.activeSelf));
		Assert.Equal(cameras[1].transform.position + Vector3.up * 10, cameras[1].transform.FindChild("FX_Snow(Clone)").position);
		Play("key C");
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(cameras, c => c.enabled && c.gameObject.activeSelf));
		// SwitchCamera moves to camera 2, and C then wraps back to camera 0.
		Play("send Cameras SwitchCamera", "key C");
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cameras, c => c.enabled && c.gameObject.activeSelf));
	}

	/// <summary>
	/// The field holds no game state. It exists only so that the attribute test can read its
	/// attributes through reflection.
	/// </summary>
	[Tooltip("Top speed")]
	[RangedTooltip("Brake torque", 0, 500)]
	public float tunedField;

	[Fact]
	public void TooltipAttributes_HoldTheirTextAndRangeForTheInspector()
	{
		var field = GetType().GetField(nameof(tunedField));
		Assert.Equal("Top speed", field.GetCustomAttribute<TooltipAttribute>().text);
		var ranged = field.GetCustomAttribute<RangedTooltipAttribute>();
		Assert.Equal(("Brake torque", 0f, 500f), (ranged.text, ranged.min, ranged.max));
	}
}
