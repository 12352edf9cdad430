/*
 * Holds the level's objective dialog. Start hides the gameplay controls. OK shows them again, sets
 * GameplayScript.isGameStarted so the clock begins, and hides the dialog.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour 
{
	public GameObject ObjectiveDialog;
	// Use this for initialization
	void Start () 
	{
		FindObjectOfType<GameplayScript>().HideGameButtons();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void ShowObjectiveDialog()
	{
		ObjectiveDialog.SetActive(true);
	}
	
	public void HideObjectiveDialog()
	{
		ObjectiveDialog.SetActive(false);
	}
	
	public void OkButtonClicked()
	{
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		GameplayScript.isGameStarted=true;
		HideObjectiveDialog();
	}
}
