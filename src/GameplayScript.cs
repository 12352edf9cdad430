/*
 * Runs one timed level. Start reads the selected bus from PlayerPrefs, turns on that bus's parking
 * marker, resets the static flags and hides the controls. Update counts the clock down from
 * LevelTime only after another script sets isGameStarted, and only while
 * PauseMenuScript.isGamePaused is false; when the clock reaches zero it calls ShowGameOver.
 * ShowGameComplete unlocks the next level when the highest one is beaten, stops time and awards
 * cash by scene name.
 */
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameplayScript : MonoBehaviour 
{
	public GameObject[] GameButtons;
	/// <summary>
	/// This is static so ObjectiveDialogScript and PauseMenuScript can start the clock. Statics
	/// outlive scene loads, which is why Start resets it.
	/// </summary>
	public static bool isGameStarted;
	public static bool isGameComplete;
	public Text TimeText;
	public float LevelTime;
	public GameObject ssound;
	
	private float currentTime;
	
	public Transform posfr,posfl,posrr,posrl,posfrb,posflb,pos1,pos2,pos3,pos4,pos5,pos6,pos7,pos8,pos9,pos10;
	
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public GameObject GameFailDialog1;
	public GameObject bus1parkingpos;
	public GameObject bus2parkingpos;
	public GameObject bus3parkingpos;
	public GameObject bus4parkingpos;
	public GameObject bus5parkingpos;

	private int currentBus=1;	
	void Awake()
	{
		Instantiate(Resources.Load("conceptBusEnv 1", typeof(GameObject)));

		Debug.Log(FindObjectOfType<VehicleManager>().defaultVehicle);
	}
	void Start () 
	{
		// Defaults to 1 when the key is unset. A value outside 1 to 5 turns on no parking marker.
		currentBus=PlayerPrefs.GetInt("SelectedBus",1);
		if(currentBus==1)
		{
			bus1parkingpos.SetActive(true);
		}
		else if(currentBus==2)
		{
			bus2parkingpos.SetActive(true);
		}
			
		else if(currentBus==3)
		{
			bus3parkingpos.SetActive(true);
		}
			
		else if(currentBus==4)
		{
			bus4parkingpos.SetActive(true);
		}
			
		else if(currentBus==5)
		{
			bus5parkingpos.SetActive(true);
		}
			

		isGameStarted=false;
		isGameComplete=false;

		HideGameButtons();
		currentTime=LevelTime;
	}
	
	public void HideGameButtons()
	{
		foreach(GameObject gb in GameButtons)
		{
			gb.SetActive(false);
		}
	}

	public void ShowGameButtons()
	{
		foreach(GameObject gb in GameButtons)
		{
			gb.SetActive(true);
		}
		// PauseMenuScript writes Controls. A value of 1 (buttons) hides GameButtons[2], 2
		// (steering) hides [0] and [1], and 3 (tilt) hides all three. Any other value leaves every
		// button shown.
		int showControl=PlayerPrefs.GetInt("Controls",1);
		
		if(showControl==1)
		{
			GameButtons[2].SetActive(false);
		}
		else if(showControl==2)
		{
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
		}
		else if(showControl==3)
		{
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
			GameButtons[2].SetActive(false);
		}
	}


	// Update is called once per frame
	void Update () 
	{
		if(isGameStarted&&currentTime>0&&!PauseMenuScript.isGamePaused)
		{
			currentTime-=Time.deltaTime;
			
			TimeText.text=ToMinuteSeconds(currentTime);
		}
		else if(isGameStarted && !isGameComplete&&currentTime<=0&&!PauseMenuScript.isGamePaused)
		{
			ShowGameOver();	
		}
		// For bus 5 only, each frame copies rotations onto other transforms: posfr onto posfrb,
		// posfl onto posflb, posrr onto pos1 to pos5, and posrl onto pos6 to pos10.
		if(currentBus==5)
		{
			posfrb.transform.rotation = posfr.transform.rotation;
			posflb.transform.rotation = posfl.transform.rotation;
			pos1.transform.rotation = posrr.transform.rotation;
			pos2.transform.rotation = posrr.transform.rotation;
			pos3.transform.rotation = posrr.transform.rotation;
			pos4.transform.rotation = posrr.transform.rotation;
			pos5.transform.rotation = posrr.transform.rotation;
			pos6.transform.rotation = posrl.transform.rotation;
			pos7.transform.rotation = posrl.transform.rotation;
			pos8.transform.rotation = posrl.transform.rotation;
			pos9.transform.rotation = posrl.transform.rotation;
			pos10.transform.rotation = posrl.transform.rotation;
		}
	}
	
	public void ShowGameOver()
	{	
		GameObject.Find("LevelFailSound").GetComponent<AudioSource>().Play ();
		isGameComplete=true;
		HideGameButtons();
		GameFailDialog.SetActive(true);
		// Slows time rather than stopping it. GameFailScript restores timeScale to 1 before
		// loading a scene.
		Time.timeScale=0.01f;
		print ("GameOver");
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
	}
	
	public void ShowGameComplete()
	{	
		GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play ();
		// totalLevels counts unlocked levels, and only beating the highest one raises it. With 3
		// unlocked, finishing level 3 makes it 4, while finishing level 2 leaves it at 3.
		int totalLevels=PlayerPrefs.GetInt("totalLevels",1);
		int currentLevel=PlayerPrefs.GetInt("CurrentLevel",1);
		
		if(currentLevel==totalLevels)
		{
			totalLevels++;
			PlayerPrefs.SetInt("totalLevels",totalLevels);
		}
		ssound.SetActive (false);
		isGameComplete=true;
		HideGameButtons();
		GameCompleteDialog.SetActive(true);
		Time.timeScale=0;
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		// The reward is 1000 times the level number for scenes Level1 to Level10, so Level7 adds
		// 7000. Any other scene name adds nothing.
		if(Application.loadedLevelName=="Level1")
		{
			AddCash(1000);
		}
		else if(Application.loadedLevelName=="Level2")
		{
			AddCash(2000);
		}
		else if(Application.loadedLevelName=="Level3")
		{
			AddCash(3000);
		}
		else if(Application.loadedLevelName=="Level4")
		{
			AddCash(4000);
		}
		else if(Application.loadedLevelName=="Level5")
		{
			AddCash(5000);
		}
		else if(Application.loadedLevelName=="Level6")
		{
			AddCash(6000);
		}
		else if(Application.loadedLevelName=="Level7")
		{
			AddCash(7000);
		}
		else if(Application.loadedLevelName=="Level8")
		{
			AddCash(8000);
		}
		else if(Application.loadedLevelName=="Level9")
		{
			AddCash(9000);
		}
		else if(Application.loadedLevelName=="Level10")
		{
			AddCash(10000);
		}


	}
	
	private void AddCash(int cashWin)
	{
		int totalCash=PlayerPrefs.GetInt("UserCash");
		totalCash+=cashWin;
		PlayerPrefs.SetInt("UserCash",totalCash);
	}
	
	
	private string ToMinuteSeconds(float time)
	{
		// Truncates to whole seconds before splitting. For example, 125.7 gives 2 minutes and 5
		// seconds, shown as "2 : 05"; minutes are not padded.
		int minutes=(int)time/60;
		int seconds=(int)time%60;
		if(seconds<10)
		{
			return (minutes+" : 0"+seconds);
		}
		else
		{
			return (minutes+" : "+seconds);
		}
	}
}
