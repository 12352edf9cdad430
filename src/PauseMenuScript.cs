/*
 * Runs the pause dialog and the control settings during play. Pausing hides the gameplay controls,
 * sets isGamePaused so GameplayScript's clock stops, freezes time, and may show a Unity ad.
 * Restart and Home clear the pause flag and restore timeScale before loading, because both persist
 * across scene loads. Each control option stores Controls (1 buttons, 2 steering, 3 tilt) and
 * tiltEnabled, marks its own checkbox, and shows only the matching on-screen controls.
 */
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuScript : MonoBehaviour 
{
	public GameObject PauseDialog;
	public static bool isGamePaused;
	public GameObject startEngin;
			
	public GameObject buttonschecked;
	public GameObject steeringchecked;
	public GameObject tiltchecked;
	public GameObject Steering;
	public GameObject LeftButton;
	public GameObject RightButton;
	private int busNo;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ShowPauseDailog()
	{
		PauseDialog.SetActive(true);
		Time.timeScale=0;
	}

	public void HidePauseDialog()
	{
		PauseDialog.SetActive(false);
		Time.timeScale=1.0f;
	}

	
	public void PauseButtonClicked()
	{
		FindObjectOfType<GameplayScript>().HideGameButtons();
		isGamePaused=true;
		ShowPauseDailog();
		Time.timeScale=0;
		print (Time.timeScale);
		if(UnityEngine.Advertisements.Advertisement.IsReady())
		{
			UnityEngine.Advertisements.Advertisement.Show();
		}
	}
	
	public void ResumeButtonClicked()
	{
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		// Also sets isGameStarted, so resuming starts the clock even if the objective dialog was
		// never confirmed.
		GameplayScript.isGameStarted=true;
		isGamePaused=false;
		HidePauseDialog();
		startEngin.SetActive(false);
	}

	public void RestartButtonClicked()
	{
		isGamePaused=false;
		Time.timeScale=1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void HomeButtonClicked()
	{
		isGamePaused=false;
		Time.timeScale=1.0f;
		BGScript.BGG = true;
		Application.LoadLevel("MainMenu");
	}

	public void ButtonsOptionClicked()
	{
		// GameplayScript.ShowGameButtons reads Controls the next time the controls are shown.
		PlayerPrefs.SetInt("Controls",1);
		PlayerPrefs.SetInt("tiltEnabled",0);
		buttonschecked.SetActive(true);
		steeringchecked.SetActive(false);
		tiltchecked.SetActive(false);
		LeftButton.SetActive(true);
		RightButton.SetActive(true);
		Steering.SetActive(false);


	}
	public void SteeringOptionClicked()
	{
		PlayerPrefs.SetInt("Controls",2);
		PlayerPrefs.SetInt("tiltEnabled",0);
		buttonschecked.SetActive(false);
		steeringchecked.SetActive(true);
		tiltchecked.SetActive(false);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
		Steering.SetActive(true);

		
	}
	public void TiltOptionClicked()
	{
		PlayerPrefs.SetInt("Controls",3);
		PlayerPrefs.SetInt("tiltEnabled",1);
		buttonschecked.SetActive(false);
		steeringchecked.SetActive(false);
		tiltchecked.SetActive(true);
		Steering.SetActive(false);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
	}
}
