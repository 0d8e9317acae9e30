using UnityEngine;

/// <summary>
/// Cycles through three cameras, each with a snow particle emitter parented to it.
/// </summary>
public class CameraChangeScript : MonoBehaviour
{
	public Camera[] cameraArray;	//Global variable of cameraArray -  you can reference the camera of the players and NPCs
	private int cameraIndex;
	/// <summary>
	/// Fixed at three entries, so cameraArray must hold no more than three cameras when the root is
	/// not the truck prefab.
	/// </summary>
	private GameObject[] snowEffect = new GameObject[3];

	void Start ()
	{
		cameraIndex = 0;	//Initialise

		// Check if the root object is not the tipper dump truck
		if(transform.root.gameObject.name != "TipperDumpTruckPrefab"){

			//create a loop to go through the array
			for(int cameraCounter = 0; cameraCounter < cameraArray.Length; cameraCounter++){

				// Loads the "FX_Snow" prefab from a Resources folder, which must exist under that
				// name.
				snowEffect[cameraCounter] = Instantiate(Resources.Load("FX_Snow",typeof(GameObject))) as GameObject;

				//Snow Effect
				snowEffect[cameraCounter].transform.parent = cameraArray[cameraCounter].gameObject.transform;
				//Position the emitter just above the camera
				snowEffect[cameraCounter].transform.position = cameraArray[cameraCounter].transform.position + Vector3.up*10;

				//All inactive for now
				cameraArray[cameraCounter].gameObject.SetActive(false);	//set it *inactive*
				cameraArray[cameraCounter].enabled = false;				//Disable the camera
			}
		}

		// Runs for the truck prefab too, where the loop is skipped and no other camera is
		// disabled.
		cameraArray[0].gameObject.SetActive(true);	//By default set the first camera array as active
		cameraArray[0].enabled = true;
	}
	
	// Update is called once per frame
	void Update (){
		if(Input.GetKeyDown(KeyCode.C)){
			// Wraps after index 2, so the cycle is 0, 1, 2, 0 and assumes exactly three cameras.
			if(cameraIndex >= 2){
				cameraIndex = 0;
				cameraArray[2].enabled = false;
				cameraArray[2].gameObject.SetActive(false);
				cameraArray[cameraIndex].enabled = true;
				cameraArray[cameraIndex].gameObject.SetActive(true);
			}
			else{
				cameraIndex++;
				cameraArray[cameraIndex-1].enabled = false;
				cameraArray[cameraIndex-1].gameObject.SetActive(false);
				cameraArray[cameraIndex].enabled = true;
				cameraArray[cameraIndex].gameObject.SetActive(true);
			}

		}
	}
	
	void OnGUI()
	{
	}

	//Driving Mode Icon
	public void SwitchCamera()
	{
		// Same cycling as the C key in Update, for the on-screen button.
		if(cameraIndex >= 2){
			cameraIndex = 0;
			cameraArray[2].enabled = false;
			cameraArray[2].gameObject.SetActive(false);
			cameraArray[cameraIndex].enabled = true;
			cameraArray[cameraIndex].gameObject.SetActive(true);
		}
		else{
			cameraIndex++;
			cameraArray[cameraIndex-1].enabled = false;
			cameraArray[cameraIndex-1].gameObject.SetActive(false);
			cameraArray[cameraIndex].enabled = true;
			cameraArray[cameraIndex].gameObject.SetActive(true);
		}
	}
}
