// The engine's part: builds a level's scene from the game's own classes, as Unity's scene file and
// prefabs would hold it. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static GameControllerScript.MissionType;

/// <summary>
/// Builds every object of a level into Engine.scene through Obj and Solid, and wires the game's
/// scripts to the objects, textures and buttons they read. All missions share the controller,
/// sounds, buttons and vehicle, then ExcavatorOp gets the arm, snow piles and truck while the other
/// missions get traffic lights and road objects.
/// </summary>
public static class Level
{
	/// <summary>
	/// Kept so that Build, when Engine.loadLevel calls it for a later level, builds the same
	/// mission again.
	/// </summary>
	public static GameControllerScript.MissionType mission;

	/// <summary>Builds the level, and each level that the game loads after it, for the mission.</summary>
	public static void Start(int level, GameControllerScript.MissionType missionType)
	{
		mission = missionType;
		// Set before the first Build so that Application.LoadLevel from a script in this scene
		// leads Engine.Frame to clear the scene and call Build with the new index.
		Engine.loadLevel = Build;
		Build(level);
	}

	static void Build(int level)
	{
		// Empties the scene and the pending scripts, Invoke calls and Destroy calls first, so no
		// object of an earlier level survives a rebuild.
		Engine.Clear();
		Application.loadedLevel = level;
		// Level indices count from 0 and names from 1: level 0 gives "Level_1".
		Application.loadedLevelName = "Level_" + (level + 1);

		var game = Obj("GameController").AddComponent<GameControllerScript>();
		game.MissionObj = mission;
		// One style per GUIControl name, in the enum's value order, so
		// customStyles[(int)GUIControl.Next] is the style named "Next".
		game.skin = Skin(Enum.GetNames<GUIControl>());
		game.buttonsTexture = Blank("buttonsTexture");
		game.pauseBGTop = Blank("pauseBGTop");
		game.pauseBGBottom = Blank("pauseBGBottom");
		game.DestinationPoint = Obj("DestinationPoint");
		// Inactive, so GameObject.Find skips it until something activates it.
		game.DestinationPoint.SetActive(false);

		var sounds = Obj("SoundManager");
		// Each sound gets its own object under its group, giving paths such as
		// "SoundManager/ExcavatorSounds/Bucket", which GameObject.Find accepts.
		foreach (var (group, names) in new[] { ("VehicleSounds", "Engine Brake EngineStart ExcavatorEngine"), ("ExcavatorSounds", "Swing Arm Elbow Bucket") }) {
			var parent = Obj(group, sounds);
			foreach (var name in names.Split(' '))
				Obj(name, parent).AddComponent<AudioSource>();
		}

		var canvas = Obj("Canvas");
		var buttons = Obj("Buttons");
		Pads(buttons, "Acc 700 20 80 120, AccTouched 700 20 80 120, Brake 600 20 80 90, BrakeTouched 600 20 80 90, Pause 740 420 50 50, " +
			"Gear 715 200 50 80, SeatBeltON 300 20 60 60, SeatBeltOFF 300 20 60 60, Camera 670 420 50 50, CarON 380 20 60 60, Horn 460 20 60 60");
		// Only the untouched Acc and Brake pads start active; the touched variants share their
		// rects.
		buttons.transform.FindChild("AccTouched").gameObject.SetActive(false);
		buttons.transform.FindChild("BrakeTouched").gameObject.SetActive(false);
		// Resources.Add takes the whole tree out of the scene, so these pads stay out of
		// Engine.scene and are what Resources.Load("Buttons") returns.
		Resources.Add("Buttons", buttons);

		// SnowPlow and TruckDrive get their own vehicle; ExcavatorOp gets "Excavator".
		var vehicle = Solid(mission == SnowPlow ? "SnowPlow" : mission == TruckDrive ? "TipperDumpTruckPrefab" : "Excavator");
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<AudioSource>();
		if (mission == ExcavatorOp)
			vehicle.AddComponent<ExcavatorScriptControl>();
		var car = vehicle.AddComponent<CanControlScript>();
		car.TopSpeed = 40;
		car.ReverseTopSpeed = -15;
		car.BrakeTorque = 1000;
		car.AccelerationTorque = 500;
		car.SteerMaxAngle = 500;
		car.GoalTimer = 180;
		car.skin = Skin("", "");
		car.steeringWheelTexture = new Texture2D { name = "steeringWheel" };
		car.halo1 = Obj("halo1", vehicle);
		car.halo1.AddComponent<Halo>();
		car.halo2 = Obj("halo2", vehicle);
		car.halo2.AddComponent<Halo>();
		car.smoke = Obj("smoke", vehicle).AddComponent<ParticleEmitter>();
		car.rearSmoke = Obj("rearSmoke", vehicle).AddComponent<ParticleEmitter>();
		// Select keeps the FL, FR, RL, RR order, which the tuple assignment below relies on.
		var wheels = "FL FR RL RR".Split(' ').Select(name => Obj(name, vehicle).AddComponent<WheelCollider>()).ToArray();
		foreach (var wheel in wheels)
			wheel.radius = 0.5f;
		(car.FL, car.FR, car.RL, car.RR) = (wheels[0], wheels[1], wheels[2], wheels[3]);
		car.marksDisplay = Obj("MarksDisplay", canvas).AddComponent<Text>();
		car.marksDisplay.rectTransform.rect = new Rect(0, 0, 100, 30);
		if (mission == TruckDrive) {
			car.FL_Transform = Obj("FL_Transform", vehicle).transform;
			car.FR_Transform = Obj("FR_Transform", vehicle).transform;
			car.RearWheel_Transforms = new[] { Obj("RL_Transform", vehicle).transform, Obj("RR_Transform", vehicle).transform };
		}
		var cameras = Obj("Cameras", vehicle).AddComponent<CameraChangeScript>();
		cameras.cameraArray = Enumerable.Range(1, 3).Select(i => Obj("Camera" + i, cameras.gameObject).AddComponent<Camera>()).ToArray();

		if (mission != ExcavatorOp) {
			// Behind the vehicle and facing the way it drives, so leaving a light's trigger is going past it.
			foreach (var light in new[] { "RedLight", "GreenLight" }) {
				var trafficLight = Solid(light, null, "TrafficLight").AddComponent<TrafficLights>();
				trafficLight.redON = light == "RedLight";
				// The vehicle stays at the origin and the light's rotation at zero, so forward is
				// (0, 0, 1) and CheckPlayerPosition computes Dot((0, 0, 1), (0, 0, 5)) = 5 > 0,
				// which is true.
				trafficLight.transform.position = new Vector3(0, 0, -5);
			}
			foreach (var (name, tag) in new[] { ("trafficCar", "trafficCar"), ("RoadBarrier", "RoadBarrier"), ("IgnoreCollision", "IgnoreCollision"), ("Wall", "Untagged"), ("Terrain", "Untagged"), ("Sidewalk2_TurnA", "Untagged") })
				Solid(name, null, tag);
			// Only ExcavatorOp goes on to the arm, snow piles and truck below.
			return;
		}

		var excavator = vehicle.AddComponent<ExcavatorOperationScript>();
		excavator.ExcavatorBodyParent = Obj("ExcavatorBodyParent", vehicle).transform;
		// Body, arm, elbow and bucket form a chain of children, each tilted about its x axis by
		// the given degrees.
		excavator.ExcavatorArmParent = Part("ExcavatorArmParent", excavator.ExcavatorBodyParent, 340);
		excavator.ExcavatorElbow = Part("ExcavatorElbow", excavator.ExcavatorArmParent, 315);
		excavator.BucketTransform = Part("BucketTransform", excavator.ExcavatorElbow, 320);
		var bucket = excavator.BucketTransform.gameObject.AddComponent<BucketPickerScript>();
		// A Collider here lets Program's enter and exit inputs pass the bucket as the other
		// collider; without it GetComponent<Collider>() would give null.
		bucket.gameObject.AddComponent<Collider>();
		bucket.desiredTag = "SnowPile";
		// A child of the bucket, tagged "Snow" and inactive, so Find cannot reach it until it is
		// activated.
		bucket.imaginarySnow = Solid("ImaginarySnow", bucket.gameObject, "Snow");
		bucket.imaginarySnow.SetActive(false);
		// Unlike Buttons, these pads are not registered with Resources and stay in the scene.
		Pads(Obj("ExcavatorButtons"), "Left 20 200 60 60, Right 160 200 60 60, Up 90 270 60 60, Down 90 130 60 60, Pause 740 420 50 50, " +
			"Camera 670 420 50 50, ElbowUp 600 270 60 60, ElbowDown 600 130 60 60, ScoopUp 700 270 60 60, ScoopDown 700 130 60 60");
		foreach (var pile in new[] { "SnowPile1", "SnowPile2" })
			Solid(pile, null, "SnowPile").transform.localScale = new Vector3(4, 4, 4);

		var truck = Solid("TipperDumpTruckPrefab").AddComponent<DipperTruckSnowCatch>();
		truck.truckSnow = Obj("TruckSnow", truck.gameObject);
		truck.truckSnow.SetActive(false);
		truck.snowSlip = Obj("SnowSlip", truck.gameObject);
		truck.snowSlip.SetActive(false);
		// The bucket and the truck hold each other's script.
		truck.bucketScript = bucket;
		bucket.dipperTruckScript = truck;
		truck.snowBar = Blank("snowBar");
		truck.snowContainer = Blank("snowContainer");
		truck.excavator = Blank("excavator");
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.scene; a null parent leaves it at the
	/// root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		return go;
	}

	static GameObject Solid(string name, GameObject parent = null, string tag = "Untagged")
	{
		var go = Obj(name, parent, tag);
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// The angle goes through localEulerAngles, which wraps it into [0, 360).
	/// </summary>
	static Transform Part(string name, Transform parent, float angle)
	{
		var part = Obj(name, parent.gameObject).transform;
		part.localEulerAngles = new Vector3(angle, 0, 0);
		return part;
	}

	/// <summary>On-screen buttons: "Name x y width height" each, in screen pixels.</summary>
	static void Pads(GameObject parent, string layout)
	{
		// Each entry splits on spaces into name, x, y, width and height: "Pause 740 420 50 50"
		// gives a pad named Pause with Rect(740, 420, 50, 50). An entry with fewer fields throws
		// IndexOutOfRangeException.
		foreach (var pad in layout.Split(", ")) {
			var f = pad.Split(' ');
			Obj(f[0], parent).AddComponent<GUITexture>().pixelInset = new Rect(float.Parse(f[1]), float.Parse(f[2]), float.Parse(f[3]), float.Parse(f[4]));
		}
	}

	static GUISkin Skin(params string[] styles) => new GUISkin { customStyles = styles.Select(name => new GUIStyle { name = name }).ToArray() };

	static Texture Blank(string name) => new Texture { name = name };
}
