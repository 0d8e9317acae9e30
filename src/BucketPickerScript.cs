/*
 * Marks the excavator bucket as full of snow. Entering a trigger tagged desiredTag while empty
 * records that object, and Update fills the bucket once it is inside and the excavator reports
 * ScoopUp. Filling halves the snow's scale, shows imaginarySnow and clears the truck's throwSnow;
 * DipperTruckSnowCatch sets bucketFull back to false.
 */
using UnityEngine;

public class BucketPickerScript : MonoBehaviour 
{

	public string desiredTag;
	public GameObject imaginarySnow;
	public ExcavatorOperationScript scoopScript;
	public DipperTruckSnowCatch dipperTruckScript;
	private GameObject snowObject;
	public bool bucketInsideSnow;
	public bool bucketFull;

	void Start()
	{
		bucketFull = false;
		scoopScript = transform.root.gameObject.GetComponent<ExcavatorOperationScript>();
	}

	void Update()
	{

		// bucketFull stops this from firing every frame until the truck empties the bucket.
		if (bucketInsideSnow && scoopScript.ScoopUp && bucketFull == false)
		{
			Debug.Log ("BucketFall variable made TRUE");
			bucketFull = true;
			dipperTruckScript.throwSnow = false;	//When full, this function is reset on Dipper Truck
			Debug.Log ("Made throw snow false");
			snowObject.transform.localScale = new Vector3(snowObject.transform.localScale.x/2, snowObject.transform.localScale.y/2, snowObject.transform.localScale.z/2);	//Resetting snow scale when returning
			Handheld.Vibrate();
			imaginarySnow.SetActive(true);
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == desiredTag) {
			Debug.Log ("Trigger Exit");
			bucketInsideSnow = false;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == desiredTag && bucketFull == false) {
			Debug.Log ("Trigger Enter");
			bucketInsideSnow = true;
			snowObject = other.gameObject;
		}
	}
}
