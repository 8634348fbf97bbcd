/*
 * Collects login credentials and routes to the recover and register panels through GameControl.
 * OnEnable clears only the error text, while OnDisable clears the error text and both input
 * fields, so credentials typed here do not persist once the panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelLogin:MainPanel
{
	
	public PanelLogin() {
	}
	public void OnEnable ()
	{
		resetMessage ();
	}
	public void OnDisable ()
	{
		reset ();
	}
    
	public void login()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		string email=GameObject.Find ("/mainCamera/canvas/panelLogin/content/popupLogin/email").GetComponent<InputField>().text;
		string password=GameObject.Find ("/mainCamera/canvas/panelLogin/content/popupLogin/password").GetComponent<InputField>().text;
		// The email and password are passed as typed, with no trimming or empty check, and the
		// outcome is handled by GameControl rather than by this panel.
		gameControl.login (email,password);
	}
	public void resetMessage()
	{
		GameObject.Find("/mainCamera/canvas/panelLogin/content/popupLogin/error").GetComponent<Text>().text=string.Empty;
	}
	public void reset()
	{
		GameObject.Find("/mainCamera/canvas/panelLogin/content/popupLogin/error").GetComponent<Text>().text=string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelLogin/content/popupLogin/email").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelLogin/content/popupLogin/password").GetComponent<InputField> ().text = string.Empty;
	}
	public void recover()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		gameControl.showPanel ("recover");
	}
	public void register()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		gameControl.showPanel ("register");
	}
}
