/*
 * Drives the recovery popup: enabling the panel blanks only the error label, disabling it also
 * empties the email field, and recover() passes the typed email to the GameControl found at
 * /scripts/gameControl.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//-- Classe che gestisce i recover --//
public class PanelRecover : MainPanel {

  public PanelRecover () {
  }
    
    
  public void OnEnable () {
        
    // reset errori
    resetMessage();
  }
    
    
  public void OnDisable () {
        
    // clear
    reset();        
  }

    
  // reset errori
  public void resetMessage () {
        
    GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/error").GetComponent<Text>().text = string.Empty;

  }

    
  /// <summary>
  /// Called from OnDisable, so a reopened panel starts with an empty email and no stale error.
  /// </summary>
  public void reset () {
        
    // recupero i campi
    GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/email").GetComponent<InputField>().text = string.Empty;
		GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/error").GetComponent<Text>().text = string.Empty;


  }

    
  /// <summary>
  /// The email is forwarded without any check, even when empty.
  /// </summary>
  public void recover () {
        
    // referenza oggetto
    GameControl gameControl = GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();

    // recupero i campi
    string _email = GameObject.Find("/mainCamera/canvas/panelRecover/content/popupRecover/email").GetComponent<InputField>().text;

    // lancio il recupero
    gameControl.recover(_email);
        
  }

    
} // PanelRecover
