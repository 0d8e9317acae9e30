using UnityEngine;

/// <summary>
/// Counts dumps into the truck and draws the progress bar; finishing numberOfScoops moves to the
/// next objective.
/// </summary>
public class DipperTruckSnowCatch : MonoBehaviour {

	public GameObject truckSnow;
	public bool throwSnow;
	public bool bucketInRange;
	private GameObject snowObject;	//Temporary game object for activation and deactivation
	private int snowObjectCounter;
	public int numberOfScoops = 3;
	public ExcavatorOperationScript scoopScript;
	public Texture snowBar;
	public Texture snowContainer;
	public Texture excavator;
	public BucketPickerScript bucketScript;
	private int excavateCounter;
	private int barMultiplier;
	public GameObject snowSlip;
	private GameObject snowFallPrefab;
	
	// Use this for initialization
	void Start ()
	{
		excavateCounter = 0; // default value for the first objective
		throwSnow = false;
		bucketInRange = false;
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(Screen.width*0.25f, Screen.height*0.02f, Screen.width*0.5f, Screen.height*0.1f), snowContainer);
		// Bar width grows by width*0.5/numberOfScoops per dump, e.g. with 3 scoops each dump adds
		// one sixth of the screen width.
		GUI.DrawTexture(new Rect(Screen.width*0.25f, Screen.height*0.02f, (Screen.width*0.5f) * excavateCounter/numberOfScoops, Screen.height*0.1f), snowBar);
		// Starts 0.02 of the screen width left of the bar, so the icon sits centred on the bar's
		// end.
		GUI.DrawTexture (new Rect(Screen.width*0.23f + (Screen.width*0.5f) * excavateCounter/numberOfScoops, Screen.height*0.02f, Screen.width*0.05f, Screen.height*0.1f), excavator);	//Excavator icon follows the end of the progress bar
	}

	// Update is called once per frame
	void Update () 
	{
		// throwSnow gates this to one count per dump; it clears when the bucket leaves the trigger
		// or the bucket script scoops again.
		if((scoopScript != null) && bucketInRange && scoopScript.ScoopDown && throwSnow == false && excavateCounter < numberOfScoops)
		{
			throwSnow = true;
			Debug.Log("Objective Complete");
			//Increment the counters
			excavateCounter++;
			if(excavateCounter >= numberOfScoops)	//Change level after completing all scoops
			{
				// The 4 second delay lets the last dump animation play before the objective
				// switches.
				Invoke("NextObjMethod", 4f);
			}

			Debug.Log("Making bucketFull FALSE");
			if(bucketScript != null)
			{
				// Lets the bucket pick up snow again.
				bucketScript.bucketFull = false;	//When full, this function is reset on Dipper Truck
			}
			
			if (snowSlip != null){
				snowSlip.SetActive(true);
			}
			Invoke ("truckSnowActive", 1.5f);	//This is to hide the trucksnow in the middle of tipper dump truck and snowfall prefab as soon as game loading begins
		}
	}

	void OnTriggerExit (Collider other)
	{
		{
			// Any collider leaving resets the state, not only ones tagged Snow.
			bucketInRange = false;
			throwSnow = false;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		{
			if (other.gameObject.tag == "Snow") {
				bucketInRange = true;
				this.snowObject = other.gameObject;
				// Takes the excavator from the root of the snow object that entered, so the
				// carried snow must sit under the excavator hierarchy.
				scoopScript = other.gameObject.transform.root.gameObject.GetComponent<ExcavatorOperationScript>();
			}

		}
	}

	void NextObjective(){
		//This method shouldn't be used in this class - it is just a switch back to the GameControllerScript from DipperTruckSnow, after loading is done
	}

	void truckSnowActive()
	{
		//This function shall activate and deactivate the appropriate game objects accordingly
		if (snowObject != null) {
			this.snowObject.SetActive(false);	//Deactivate the existing snow
		}
		if (truckSnow != null) {
			truckSnow.SetActive(true);			//Activate the truck snow
		}
		if (snowSlip != null) {
			snowSlip.SetActive(false);			//Deactivate the snow slip
		}
	}

	void NextObjMethod(){
		// Does nothing if no object named GameController exists.
		if (GameObject.Find("GameController") != null) {
			GameObject.Find("GameController").GetComponent<GameControllerScript> ().NextObjective ();	//Level switched here
		}
	}
}
