/*
 * Toggles the index panel's welcome content by login state. reset hides all five elements, then
 * OnEnable shows either the personalised greeting and message for a logged-in user, or the generic
 * welcome with register and login buttons. OnDisable calls reset again so nothing from the
 * previous state stays visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelIndex:MainPanel
{
	
	public PanelIndex() {
	}
	public void OnEnable ()
	{
		// Hiding everything first matters because only one of the two sets is switched on below.
		reset ();
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		if(gameControl.logged)
		{
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtWelcomeUser").SetActive (true);
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtWelcomeUser").GetComponent<Text> ().text = "Benvenuto <b>" + gameControl.username + "</b>!";
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtMessage").SetActive (true);
		}else{
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtWelcome").SetActive(true);
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/btnRegister").SetActive (true);
			GameObject.Find ("/mainCamera/canvas/panelIndex/content/btnLogin").SetActive (true);
		}
	}
	public void OnDisable ()
	{

		reset ();
	}
	public void reset ()
	{
		GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtWelcome").SetActive(false);
		GameObject.Find ("/mainCamera/canvas/panelIndex/content/btnRegister").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelIndex/content/btnLogin").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtWelcomeUser").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelIndex/content/txtMessage").SetActive (false);
	}
    
}
