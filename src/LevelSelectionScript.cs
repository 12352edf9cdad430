/*
 * Shows which levels are unlocked and opens the chosen one. A level button stores its number as
 * CurrentLevel, then moves on to bus selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelectionScript : MonoBehaviour 
{
    public GameObject[] locks;
	// Use this for initialization
	void Start () 
	{
		Time.timeScale=1.0f;
		int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
		// Locks all ten, then unlocks the first totalLevels. With totalLevels 3, locks[0] to
		// locks[2] are hidden and the rest stay shown.
		for(int i=0; i<10; i++)
		{
			locks[i].SetActive(true);
		}
		for(int j=0; j<totalLevels && j<locks.Length; j++)
		{
			locks[j].SetActive(false);
		}
	} 
	
	public void LevelButtonClicked(int level)
	{

        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		// Button indices start at 0, but CurrentLevel starts at 1, which is what GameplayScript
		// compares with totalLevels.
		PlayerPrefs.SetInt("CurrentLevel",(level+1));
        GameObject.Find("Loading").GetComponent<Image>().enabled = true;
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Application.LoadLevel("BusSelection");


	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void BackButtonClicked()
	{
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		BGScript.BGG = true;
		Application.LoadLevel("MainMenu");
	}
}
