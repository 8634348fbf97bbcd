/*
 * Handles login, registration and password recovery against a remote API, and switches the visible
 * UI panel. Each request posts a WWWForm to apiURL plus a script name. A coroutine waits for the
 * reply, then a do* method reads it, or connectionError writes into the error Text of the panel
 * named by selectedPanel. A successful login copies the user fields and saves email and password
 * in PlayerPrefs, and logout clears both. showPanel records history in previousPanels and keeps
 * MainPanel activity and MenuButton interactability in step with selectedPanel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using SimpleJSON;

public class GameControl : MonoBehaviour
{
		/// <summary>
		/// Script names such as "login.php" are appended with no separator, so this must already
		/// end with one.
		/// </summary>
		public string apiURL;
		// panels
		public MainPanel[] panels;
		public MenuButton[] buttons;
	
		// panels history
		public Stack<string> previousPanels = new Stack<string> ();
		// selected panel
		public string selectedPanel = "index";
	
		// login
		public bool logged;
		public string platform = string.Empty;
		/// <summary>
		/// "no" marks the logged-out state: logout resets to it, and login sends no request when
		/// given it.
		/// </summary>
		public string email = "no";
		public string password = string.Empty;
		public string username = string.Empty;
		public string newsletter = string.Empty;
		public string hasPlan = string.Empty;
	
		/// <summary>
		/// Saved credentials are tried before the first panel is shown. The login reply arrives
		/// later in doLogin, which may switch panels again.
		/// </summary>
		void Start ()
		{
				// platform
				platform = SystemInfo.operatingSystem.Split (new char[] { ' ' })[0];
				// login
				this.login (PlayerPrefs.GetString ("email"), PlayerPrefs.GetString ("password"));
				// show panel
				this.showPanel (selectedPanel);
		}

		// do login
		public void login (string email, string password)
		{
				// PlayerPrefs.GetString returns an empty string for a missing key, so with nothing
				// saved the password check sends no request and leaves logged false.
				if (email.Equals ("no") || password.Equals (string.Empty)) {
						logged = false;
				} else {
						string URL = apiURL + "login.php";
						WWWForm form = new WWWForm ();
						form.AddField ("email", email);
						form.AddField ("password", password);
						// Only the first character is sent, lowercased; for example, an operating
						// system string starting with "Windows" gives "w".
						form.AddField ("platform", platform.Substring (0, 1).ToLower ());
						form.AddField ("uuid", SystemInfo.deviceUniqueIdentifier);
						WWW www = new WWW (URL, form);
						StartCoroutine (waitForLogin (www));                   
				}
		}

		IEnumerator waitForLogin (WWW www)
		{
				// startup wait
				yield return www;
				// parse response
				if (www.error == null) {
						this.doLogin (www);
				} else {
					this.connectionError();
				}
		}

	void doLogin (WWW data)
	{
			JSONNode response = JSON.Parse (data.text);
			if (response["status"].Value.Equals("ok")) {
					logged = true;
					email = response ["user"] ["email"].Value;
					// The password that is stored and saved is the value returned by the server,
					// not the one typed.
					password = response ["user"] ["password"].Value;
					username = response ["user"] ["name"].Value;
					newsletter = response ["user"] ["newsletter"].Value;
					hasPlan = response ["user"] ["hasPlan"].Value;
					// save credential
					PlayerPrefs.SetString ("email", email);
					PlayerPrefs.SetString ("password", password);
					// show login
					if (selectedPanel == "index") {
							this.showPanel ("login");
					}
					this.showPanel ("index");
			} else {
					this.logout ();
					// The text comes from "errorMessage" but is shown only when "error" is
					// non-empty, and only on the login or register panel, since login also runs
					// after registration.
					if (!response ["error"].Value.Equals (string.Empty) && selectedPanel.Equals ("login")) {
							// update errorMessage
							GameObject.Find("/mainCamera/canvas/panelLogin/content/popupLogin/error").GetComponent<Text>().text = response["errorMessage"].Value;
					}
					if (!response ["error"].Value.Equals (string.Empty) && selectedPanel.Equals ("register")) {
							// update errorMessage
							GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = response["errorMessage"].Value;
					}
			}
	}
		
	// register
	public void register(string name, string email, string password1, string password2, bool privacy, bool newsletter) {
			string URL = apiURL + "register.php";
			WWWForm form = new WWWForm ();
			// Field names are used as the server expects them. terms is sent as "true" or "false"
			// because bool.ToString gives "True" or "False".
			form.AddField ("nome", name);
			form.AddField ("email", email);
			form.AddField ("password", password1);
			form.AddField ("password2", password2);
			form.AddField ("terms", privacy.ToString().ToLower ());
			form.AddField ("newsletter", (newsletter ? "y" : "n"));
			WWW www = new WWW (URL, form);
			StartCoroutine(waitForRegister (www));                     
	}

	IEnumerator waitForRegister (WWW www)
	{
			// startup wait
			yield return www;
			// parse response
			if (www.error == null) {
			     this.doRegister (www);
			} else {
			     this.connectionError();
			}
	}

	void doRegister (WWW data)
	{
			// Unlike login, this reply is plain text: exactly "ok" means success, and any other
			// text is shown verbatim as the error.
			if (data.text.Equals ("ok")) {
					// read user and password
					string email = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/email").GetComponent<InputField>().text;
					string password = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/password1").GetComponent<InputField>().text;
					// do login
					this.login (email, password);
			} else {
					// update errorMessage
					GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = data.text;
			}
	}

	// connection error
	public void connectionError() {
			// Only the login, register and recover panels show the message; with any other panel
			// selected the failure is silent.
			if (selectedPanel.Equals ("login")) {
					// update errorMessage
					GameObject.Find("/mainCamera/canvas/panelLogin/content/popupLogin/error").GetComponent<Text>().text = "Errore di connessione.";
					
			}
			if (selectedPanel.Equals ("register")) {
					// update errorMessage
					GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = "Errore di connessione.";
					
			}
			if (selectedPanel.Equals ("recover")) {
					// update errorMessage
					Text error = GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/error").GetComponent<Text>();
					error.color = Color.red;
					error.text = "Errore di connessione.";
			}
	}

	// recover
	public void recover(string email) {
			string URL = apiURL + "recover.php";
			WWWForm form = new WWWForm ();
			form.AddField ("email", email);
			WWW www = new WWW (URL, form);
			StartCoroutine(waitForRecover (www));                     
	}

	IEnumerator waitForRecover (WWW www)
	{
			// startup wait
			yield return www;
			// parse response
			if (www.error == null) {
			     this.doRecover (www);
			} else {
			     this.connectionError();
			}
	}
		
	void doRecover (WWW data)
	{
			// Plain-text reply. The same error Text shows the success message in white or the
			// server text in red.
			if (data.text.Equals ("ok")) {
					// update errorMessage
					Text error = GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/error").GetComponent<Text>();
					error.color = Color.white;
		   			error.text = "Una nuova password è stata inviata";
			} else {
					// update errorMessage
					Text error = GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/error").GetComponent<Text>();
					error.color = Color.red;
					error.text = data.text;
			}
	}

	// do logout
	public void logout() {
			// logout
			logged = false;
			email = "no";
			password = string.Empty;
			username = string.Empty;
			newsletter = string.Empty;
			hasPlan = string.Empty;
			// remove credential
			PlayerPrefs.DeleteKey ("email");
			PlayerPrefs.DeleteKey ("password");
	}

	// show panel
	public void showPanel (string target)
	{
			// add to panels history
			previousPanels.Push (selectedPanel);
			// calculate next selected panel
			if (selectedPanel.Equals (target)) {
					selectedPanel = "index";
			} else {
					selectedPanel = target;
			}
			// active selected panel
			foreach (MainPanel panel in panels) {
					// MainPanel declares its own name field, which hides Object.name, so this
					// compares that field and not the GameObject name.
					if (panel.name.Equals (selectedPanel)) {
							panel.gameObject.SetActive (true);
					} else if (panel.gameObject.activeSelf) {
							panel.gameObject.SetActive (false);
					}     
			}
			// update buttons
			foreach (MenuButton button in buttons) {
					if (button.target.Equals (selectedPanel)) {
						button.gameObject.GetComponent<Button>().interactable = false;
					} else {
						button.gameObject.GetComponent<Button>().interactable = true;
					}
			}
	}

	// show previuos panel
	public void showPreviousPanel ()
	{
			// showPanel pushes the current panel, and the second Pop drops that push. Example:
			// with history [index, login] and register selected, login is shown and history ends
			// as [index]. Popping an empty stack throws InvalidOperationException.
			showPanel (previousPanels.Pop ());
			// remove visited panel from history
			previousPanels.Pop ();
	}
}
