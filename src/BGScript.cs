using UnityEngine;

/// <summary>
/// BGG is set by the screens that go back to the main menu; nothing in this code reads it yet.
/// </summary>
public class BGScript : MonoBehaviour 
{
	public static bool BGG;
}
