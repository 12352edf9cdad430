using UnityEngine;

public class PassengerEndPositionFinalPosition : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("passengers"))
		{
			// Counts toward FinalPositionScript instead of the parking spot, and hides the
			// passenger.
			FinalPositionScript.PassengerCount++;
			other.gameObject.SetActive(false);
		}
	}
}
