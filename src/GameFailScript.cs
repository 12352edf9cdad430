/*
 * Handles the level-failed dialog's buttons: Restart reloads the current scene, and Home may show
 * a Unity ad before loading MainMenu. Both first set timeScale back to 1.
 */
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void RestartButtonClicked()
	{
		// ShowGameOver leaves time running at 0.01, and timeScale carries over into the next
		// scene, so it must be reset here.
		Time.timeScale=1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void HomeButtonClicked()
	{	
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		Time.timeScale=1.0f;
		BGScript.BGG = true;
		Application.LoadLevel("MainMenu");
	}
}
