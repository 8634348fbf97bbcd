/*
 * Shows the account panel's controls according to login state and forwards its button actions to
 * the GameControl found at /scripts/gameControl. OnEnable turns on either the logged-in set
 * (modify, logout, privacy, greeting with username) or the login prompt and button. OnDisable
 * turns all six off, so each opening starts from a hidden state. The action methods look up
 * GameControl on every call rather than caching it.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelAccount:MainPanel
{
	
	public PanelAccount() {
	}
	public void OnEnable ()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		if(gameControl.logged)
		{
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnModify").SetActive (true);
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnLogout").SetActive (true);
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnPrivacy").SetActive (true);
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/txtLogged").SetActive (true);
			// The username is wrapped in rich-text bold tags, so the Text component must have rich
			// text enabled for it to render in bold.
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/txtLogged").GetComponent<Text> ().text = "Sei autenticato come\n<b>"+gameControl.username+"</b>";
		}else{
			
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/txtLogin").SetActive(true);
			GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnLogin").SetActive (true);

		}
	}
	
	public void OnDisable ()
	{
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/txtLogin").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnLogin").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnModify").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnPrivacy").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/btnLogout").SetActive (false);
		GameObject.Find ("/mainCamera/canvas/panelAccount/content/txtLogged").SetActive (false);
	}
    
	public void modifyData()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		gameControl.showPanel ("modify");	
	}
	
	public void showPrivacy()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		gameControl.showPanel ("privacy");
	}
	
	public void logout()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		// Logout is called before switching panels, so the index panel is shown only after
		// GameControl has processed the logout.
		gameControl.logout ();
		gameControl.showPanel ("index");
	}
	
}
