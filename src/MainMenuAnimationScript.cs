/*
 * Cycles four menu images, one at a time. Start schedules playAnimation to run at once and then
 * every 6 seconds. Each call shows the image for currentImg and advances it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenuAnimationScript : MonoBehaviour 
{
	public GameObject img1;
	public GameObject img2;
	public GameObject img3;
	public GameObject img4;
	private int currentImg;
	// Use this for initialization
	void Start () 
	{
		Time.timeScale=1.0f;
		currentImg=1;
		// InvokeRepeating runs on scaled time, so the timeScale reset just above keeps the cycle
		// moving.
		InvokeRepeating("playAnimation", 0.0f, 6.0f);
	}
	void playAnimation()
	{
		// HideAll turns off the image shown before.
		HideAll();
		if(currentImg==1)
		{
			img1.SetActive(true);
		}
		else if(currentImg==2)
		{
			img2.SetActive(true);
		}
		else if(currentImg==3)
		{
			img3.SetActive(true);
		}
		else if(currentImg==4)
		{
			img4.SetActive(true);
		}
		
		currentImg++;
		
		// After img4 the counter wraps to 1, so the full cycle repeats every 24 seconds.
		if(currentImg>4)
		{
			currentImg=1;
		}
	}

	void HideAll()
	{
		img1.SetActive(false);
		img2.SetActive(false);
		img3.SetActive(false);
		img4.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
