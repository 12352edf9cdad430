using UnityEngine;

/// <summary>
/// The bus's final position, turned on by the parking spot once boarding is done. Passengers who get
/// off here are counted by PassengerEndPositionFinalPosition; at three the level is complete.
/// </summary>
public class FinalPositionScript : MonoBehaviour 
{
	/// <summary>
	/// Static and reset in Start, like the parking spot's count.
	/// </summary>
	public static int PassengerCount;
	private bool isLevelComplete;

	void Start () 
	{
		PassengerCount=0;
	}
	
	void Update () 
	{
		// isLevelComplete makes this fire only once, since the count stays at 3.
		if(PassengerCount==3&&!isLevelComplete)
		{
			isLevelComplete=true;
			FindObjectOfType<GameplayScript>().ShowGameComplete();
		}
	}
}
