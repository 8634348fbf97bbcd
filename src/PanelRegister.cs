/*
 * Drives the registration popup: enabling the panel blanks the error label, disabling it empties
 * the name, email and both password fields along with the error, and register() collects those
 * fields plus the two checkboxes and forwards them to GameControl.register. Every UI element is
 * located by its full scene path on each call, so renaming or moving one in the hierarchy breaks
 * these lookups at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//-- Classe che gestisce i register --//
public class PanelRegister : MainPanel {

  public PanelRegister () {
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
        
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = string.Empty;

  }

    
  /// <summary>
  /// Clears the error label twice, once before and once after the four input fields.
  /// </summary>
  public void reset () {
        
    // recupero i campi
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = string.Empty;
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/name").GetComponent<InputField>().text = string.Empty;
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/email").GetComponent<InputField>().text = string.Empty;
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/password1").GetComponent<InputField>().text = string.Empty;
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/password2").GetComponent<InputField>().text = string.Empty;
    GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/error").GetComponent<Text>().text = string.Empty;


  }

    
  /// <summary>
  /// Nothing is checked here: the two passwords are passed separately rather than compared, and the
  /// privacy value is forwarded even when unticked.
  /// </summary>
  public void register () {
        
    // referenza oggetto
    GameControl gameControl = GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();

    // recupero i campi
    string _name = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/name").GetComponent<InputField>().text;
    string _email = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/email").GetComponent<InputField>().text;
    string _password = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/password1").GetComponent<InputField>().text;
    string _password2  = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/password2").GetComponent<InputField>().text;
    // The two Toggle states are the only inputs reset() leaves alone, so they persist between
    // openings.
    bool   _privacy   = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/chkPrivacy").GetComponent<Toggle>().isOn;
    bool   _newsletter   = GameObject.Find("/mainCamera/canvas/panelRegister/content/popupRegister/chkNewsletter").GetComponent<Toggle>().isOn;


    // si lancia la registrazione
    gameControl.register(_name, _email, _password, _password2, _privacy, _newsletter); 

    
  }
    
} // PanelRegister
