/*
 * Runs the stop sequence at one parking spot. While the Player-tagged collider stays in the
 * trigger, Update fills parkingImage. When the fill is full, ActivateParking snaps every bus onto
 * the spot, freezes its physics and switches to the parking camera. The open-door button starts
 * the door animations and sets three passengers walking. PassengerEndPosition adds each arrival to
 * PassengerCount; at three, the doors close and DriveBusAgain runs 3 seconds later. DriveBusAgain
 * restores driving, turns on the selected bus's final marker and destroys this spot.
 */
using UnityEngine;
using EVP;
using UnityEngine.UI;
using SWS;
public class ParkingPositionScript : MonoBehaviour 
{
	private bool isInParkingPosition;
	private bool isReadyTostartParking;
	public Image parkingImage;
	
	public GameObject MainCamera;
	public GameObject ParkingCamera;
	
	public GameObject[] Buses;
	public GameObject Characters;
	public GameObject OpenGateButton;
	/// <summary>
	/// This is static so PassengerEndPosition triggers can add to it. Statics survive scene
	/// reloads, so Start resets it to 0.
	/// </summary>
	public static int PassengerCount;
	private bool isPassengerIsInTheBus;

	public GameObject bus1FinalPosition;
	public GameObject bus2FinalPosition;
	public GameObject bus3FinalPosition;
	public GameObject bus4FinalPosition;
	public GameObject bus5FinalPosition;

	public GameObject[] busanim;


	// Use this for initialization
	void Start () 
	{
		PassengerCount=0;
		isPassengerIsInTheBus=false;
		isInParkingPosition=false;
		isReadyTostartParking=false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// fillAmount rises by deltaTime each frame, so going from 0 to 1 takes about one second of
		// scaled time. Leaving the trigger resets the fill to 0.
		if(isInParkingPosition &&parkingImage.fillAmount<1&&!isReadyTostartParking)
		{
			parkingImage.fillAmount+=Time.deltaTime;
		}
		else if(isInParkingPosition &&!isReadyTostartParking)
		{
			ActivateParking();
		}
		// isPassengerIsInTheBus makes closegateanim run once, even though PassengerCount stays at
		// 3.
		if(PassengerCount==3&&!isPassengerIsInTheBus)
		{
			closegateanim();
		}
	}
	void closegateanim()
	{
		foreach(GameObject go in busanim){
			go.GetComponent<Animator>().SetBool("close",true);
			go.GetComponent<Animator>().SetBool("open",false);}

		isPassengerIsInTheBus=true;

		// Invoke uses scaled time, so this 3-second wait stalls while timeScale is 0.
		Invoke("DriveBusAgain",3);
	}

	private void DriveBusAgain()
	{
		foreach(GameObject go in busanim){
			go.GetComponent<Animator>().SetBool("open",false);
			go.GetComponent<Animator>().SetBool("close",true);

		}

		MainCamera.SetActive(true);
		ParkingCamera.SetActive(false);
		foreach(GameObject go in Buses)
		{
			go.GetComponent<Rigidbody>().isKinematic=false;
		}

		// Reads the same SelectedBus key as GameplayScript. Values other than 1 to 5 turn on no
		// final marker.
		int currentBus=PlayerPrefs.GetInt("SelectedBus",1);
		if(currentBus==1)
		{
			bus1FinalPosition.SetActive(true);
			
		}
		else if(currentBus==2)
		{
			bus2FinalPosition.SetActive(true);
		}

		else if(currentBus==3)
		{
			bus3FinalPosition.SetActive(true);
		}

		else if(currentBus==4)
		{
			bus4FinalPosition.SetActive(true);
		}

		else if(currentBus==5)
		{
			bus5FinalPosition.SetActive(true);
		}

		// Destroying this GameObject ends its Update and trigger callbacks, so the sequence cannot
		// start again.
		Destroy(gameObject);
	}
	
	private void ActivateParking()
	{
		parkingImage.fillAmount=0;
		isReadyTostartParking=true;
		foreach(GameObject go in Buses)
		{
			// Moves each bus to the spot in x and z only, keeping its own height, and matches the
			// spot's rotation. Making the body kinematic stops physics from moving it during
			// boarding.
			go.transform.position=new Vector3(transform.position.x,go.transform.position.y,transform.position.z);
			go.transform.rotation=transform.rotation;
			go.GetComponent<Rigidbody>().isKinematic=true;

		}
		MainCamera.SetActive(false);
		ParkingCamera.SetActive(true);
		OpenGateButton.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(false);
	}
	public void DoorOpenButtonClicked()
	{

		foreach(GameObject go in busanim){
				go.GetComponent<Animator>().SetBool("open",true);
			}

			// Requires a child named Characters whose first three children each have splineMove
			// and Animator components.
			GameObject ch=transform.FindChild("Characters").gameObject;

		print ("vv");
	    ch.transform.GetChild(0).GetComponent<splineMove>().enabled=true;
			ch.transform.GetChild(1).GetComponent<splineMove>().enabled=true;
			ch.transform.GetChild(2).GetComponent<splineMove>().enabled=true;
			ch.transform.GetChild(0).GetComponent<Animator>().SetBool("walk",true);
			ch.transform.GetChild(1).GetComponent<Animator>().SetBool("walk",true);
			ch.transform.GetChild(2).GetComponent<Animator>().SetBool("walk",true);
		

		OpenGateButton.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Player"))
		{

			isInParkingPosition=true;
			parkingImage.gameObject.SetActive(true);
			print ("Enter"+isInParkingPosition);
		}
		

		
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Player"))
		{
			// Leaving before the fill completes cancels progress, so the fill starts again from 0
			// on re-entry.
			isInParkingPosition=false;
			parkingImage.fillAmount=0;
			parkingImage.gameObject.SetActive(false);
			print ("exit"+isInParkingPosition);

		}
		
		
	}
}
