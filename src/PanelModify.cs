/*
 * Edits the logged-in account's profile. OnEnable clears the error text and calls fill, which
 * copies name, email and newsletter choice from GameControl into the form and blanks the password
 * fields. update POSTs the form to update.php, and waitForUpdate passes a successful response to
 * doUpdate. On a plain "ok" body, doUpdate writes the new name and newsletter choice back into
 * GameControl, stores any new password in PlayerPrefs, refills the form and shows a confirmation.
 * OnDisable blanks the text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class PanelModify:MainPanel
{
	
	public PanelModify() {
	}
	public void OnEnable ()
	{
		resetMessage();
		fill ();
	}
	public void OnDisable ()
	{
		reset();
	}
    public void resetMessage()
	{
		GameObject.Find("/mainCamera/canvas/panelModify/content/popupModify/error").GetComponent<Text>().text=string.Empty;
		
	}
	public void reset()
	{
		GameObject.Find("/mainCamera/canvas/panelModify/content/popupModify/error").GetComponent<Text>().text=string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/name").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/email").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password1").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password2").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/oldpassword").GetComponent<InputField> ().text = string.Empty;
	}
	public void fill()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		GameObject.Find("/mainCamera/canvas/panelModify/content/popupModify/error").GetComponent<Text>().text=string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/name").GetComponent<InputField> ().text = gameControl.username;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/email").GetComponent<InputField> ().text = gameControl.email;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password1").GetComponent<InputField> ().text = string.Empty;
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password2").GetComponent<InputField> ().text = string.Empty;
		// The toggle is on only when the stored newsletter value is exactly "y"; any other value,
		// including "Y", leaves it off.
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/chkNewsletter").GetComponent<Toggle> ().isOn = gameControl.newsletter.Equals("y");
		GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/oldpassword").GetComponent<InputField> ().text = string.Empty;

	}
	public void update()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		string name=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/name").GetComponent<InputField>().text;
		string newpassword1=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password1").GetComponent<InputField>().text;
		string newpassword2=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password2").GetComponent<InputField>().text;		
		bool terms=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/chkPrivacy").GetComponent<Toggle>().isOn;
		bool newsletter=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/chkNewsletter").GetComponent<Toggle>().isOn;
		string oldpassword=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/oldpassword").GetComponent<InputField>().text;
		string url=gameControl.apiURL+"update.php";
		WWWForm form = new WWWForm();
		form.AddField("nome",name);//la post va eseguita
		// The email sent is the one held by GameControl, not the email input's text, so edits to
		// that field are not submitted.
		form.AddField("email",gameControl.email);//la post va eseguita
		form.AddField("newpassword",newpassword1);//la post va eseguita
		form.AddField("newpassword2",newpassword2);//la post va eseguita
		// bool.ToString gives "True" or "False", lowered here to "true" or "false".
		form.AddField("terms",terms.ToString().ToLower());//la post va eseguita
		// The newsletter flag uses the same "y"/"n" encoding that fill reads back.
		form.AddField("newsletter",newsletter?"y":"n");//la post va eseguita
		form.AddField("password",oldpassword);//la post va eseguita
		WWW www = new WWW(url,form);
		StartCoroutine(waitForUpdate(www));
	}
	
	private IEnumerator waitForUpdate(WWW www)
	{
		yield return www; 
		
		if (www.error == null) {
			doUpdate(www);
			
			
		} 
		else 
		{
			// A network or HTTP error only sets this text; its color is left as the last doUpdate
			// set it.
			GameObject.Find("/mainCamera/canvas/panelModify/content/popupModify/error").GetComponent<Text>().text="Errore di connessione.";
			
		}
	}
	
	private void doUpdate(WWW data)
	{
		Debug.Log ("update result: "+data.text);
		Text txt=GameObject.Find("/mainCamera/canvas/panelModify/content/popupModify/error").GetComponent<Text>();
		// Success requires the body to be exactly "ok"; any other body, such as a server message,
		// is shown as the error text in red.
		if(data.text.Equals("ok"))
		{	
			GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
			// The fields are read again after the response arrives, so edits made while the
			// request was pending are what get stored.
			string name=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/name").GetComponent<InputField>().text;
			string newpassword1=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/password1").GetComponent<InputField>().text;
			bool newsletter=GameObject.Find ("/mainCamera/canvas/panelModify/content/popupModify/chkNewsletter").GetComponent<Toggle>().isOn;
			//aggiorno i dateni in memoria
			gameControl.username=name;
			// Stored as "y" or "n" so that the next fill sets the toggle back to match.
			gameControl.newsletter=newsletter?"y":"n";
			//salvo la nuova password
			if(!newpassword1.Equals(string.Empty))
				PlayerPrefs.SetString("password",newpassword1);//memorizzo la password
			//ricarico la vista
			fill ();
			// The message is set after fill because fill empties the error text; setting it
			// earlier would leave the field blank.
			txt.color=Color.white;
			txt.text="Modifiche applicate";
			
		}else{
			txt.color=Color.red;
			txt.text=data.text;
		}
		
		
	}
	
}
