/*
 * Drives the main menu's buttons, rate prompt and exit confirmation. MainMenuButtons is hidden
 * while either dialog is open and shown again when the dialog closes. Start initializes Unity Ads
 * and counts menu loads to decide when to offer the rate prompt, which stops once Like has been
 * tapped. Play and free mode store ModeSelection as 1 or 0 before loading their scene. Escape or
 * Quit may show an ad, then opens the exit dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuScriptNew : MonoBehaviour 
{
	public GameObject MainMenuButtons;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;
	// Use this for initialization
	void Start () 
	{
		Time.timeScale=1.0f;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		RateUsDialog.SetActive(false);
		ExitDialog.SetActive(false);
		MainMenuButtons.SetActive(true);

		// The counter starts at 1 and increments after the check, so the prompt appears on the
		// 3rd, 6th, 9th load and so on. AlreadyRated defaults to 0.
		int showDialog=PlayerPrefs.GetInt("ShowRateDialog",1);
		int alreadyRated=PlayerPrefs.GetInt("AlreadyRated");

		if(alreadyRated==0&&showDialog%3==0)
		{
			ShowRateDialog();
		}
		showDialog++;
		PlayerPrefs.SetInt("ShowRateDialog",showDialog);
	}

	public void FreeModeButtonClicked()
    {
		PlayerPrefs.SetInt("ModeSelection",0);
		Application.LoadLevel("Evnironment Selection");
	}

	public void PlayButtonClicked()
	{
		PlayerPrefs.SetInt("ModeSelection",1);
		Application.LoadLevel("LevelSelection");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))	
		{
			ShowExitDialog();
		}
	}
	
	public void ShowRateDialog()
	{
		RateUsDialog.SetActive(true);
		MainMenuButtons.SetActive(false);
	}
	
	public void LikeButtonClicked()
	{
		PlayerPrefs.SetInt("AlreadyRated",1);
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
		Application.OpenURL("market://details?id=com.examplestudio.busparking");
	}
	
	public void LaterButtonClicked()
	{
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	}
	
	public void ShowExitDialog()
	{
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
	}
	
	public void YesButtonClicked()
	{
		Application.Quit();
	}
	
	public void NoButtonClicked()
	{
		MainMenuButtons.SetActive(true);
		ExitDialog.SetActive(false);
	}
	
	public void QuitButtonClicked()
	{
		ShowExitDialog();
	}
	
	public void MoreAppsButtonClicked()
	{
		Application.OpenURL("market://search?q=pub:Example Studio");
	}
}
