using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;

//-- Classe che gestisce i pronostici --//
public class PanelPronostici : MainPanel {

  public PanelPronostici () {
    
  }
    
  /// <summary>
  /// Runs every time the panel is shown, so the list is refetched on each visit and the notice is
  /// hidden until the new response decides it.
  /// </summary>
  public void OnEnable () {
        
    // reset popup
    GameObject.Find("/mainCamera/canvas/panelPronostici/content/txtNoForecast").SetActive(false);
            
    // load
    loadPronostici();
        
  }
    
    
  public void OnDisable () {
        
  }

  // richiesta per caricare pronostici
  public void loadPronostici () {
        
    // referenza oggetto
    GameControl gameControl = GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
        
    // url
    string url = gameControl.apiURL + "pronostici.php";

    // creo una form da postare
    WWWForm form = new WWWForm();
    // Placeholder field; the request only needs a POST body, the server reads nothing from it
    // here.
    form.AddField("name", "value");
       
    // si fa il download con una www
    WWW www = new WWW(url, form);
    // The request runs in a coroutine on this component, so deactivating the panel before it
    // finishes stops the wait and the list is never filled.
    StartCoroutine(waitForPronostici(www));
        
  } // loadPronostici
    
    
  // attendo il download
  IEnumerator waitForPronostici (WWW www) {
        
    // fine
    yield return www;

    // verifico se ci sono errori
    if (www.error == null) {
        
      // trasferisco i dati
      doLoadPronostici(www);
            
    } else {
            
      // On a network error nothing changes on screen: old rows stay and the notice stays hidden.
      Debug.Log("errore");
            
    }
        
  }
    
  
  /// <summary>
  /// The notice shows when status is not "ok" or the count is zero or missing; a non-numeric count
  /// reads as 0.
  /// </summary>
  private void doLoadPronostici (WWW data) {
    
    // recupero l'oggetto json
    JSONNode json = JSON.Parse(data.text);
        
    // elimino tutti gli oggetti generati automaticamente
    GameObject[] objectList = GameObject.FindGameObjectsWithTag("auto");
    // Removes rows from the previous load; without this each visit would append duplicates. It
    // matches every object tagged "auto" in the scene, not only this panel's.
    foreach (GameObject go in objectList) {
      GameObject.DestroyImmediate(go);
    } // foreach
    
    // verifico se ci sono errori
    if (json["status"].Value.Equals("ok") && json["npronostici"].AsInt > 0) {
      
      // numero pronostici
      int numPronostici = json["npronostici"].AsInt;
      
      // template
      GameObject template = (GameObject)Resources.Load("prefabs/pronostico");
      
      // ciclo su json per aggiungere i pronostici
      for (int i = 0; i < numPronostici; i++)  {
        
        // instanzio l'oggetto
        GameObject copy = Instantiate(template);
        
        // letto da json
        copy.transform.SetParent(GameObject.Find("/mainCamera/canvas/panelPronostici/content").GetComponent<Transform>(), false);
        // The tag is what lets the next load find and destroy this row.
        copy.tag = "auto";
        copy.SetActive(true);
        
        // assegno al pronositico
        copy.GetComponent<Pronostico>().setDate((string)json["data"][i]["date"]);
        // Rows are driven by "npronostici", not by the array length; if the count exceeds the
        // entries, missing ones read as empty values.
        copy.GetComponent<Pronostico>().setHomeName((string)json["data"][i]["homeName"]);
        copy.GetComponent<Pronostico>().setVisitingName((string)json["data"][i]["visitingName"]);
        copy.GetComponent<Pronostico>().setBetting((string)json["data"][i]["betting"]);
        copy.GetComponent<Pronostico>().setForecast((string)json["data"][i]["forecast"]);
        copy.GetComponent<Pronostico>().setComment((string)json["data"][i]["comment"]);
        copy.GetComponent<Pronostico>().setFlag((string)json["data"][i]["flag"]);
        // Both logos are chosen from the flag and sport, not from team names, so home and visiting
        // get the same inputs.
        copy.GetComponent<Pronostico>().setHomeLogo((string)json["data"][i]["flag"], (string)json["data"][i]["sport"]);
        copy.GetComponent<Pronostico>().setVisitingLogo((string)json["data"][i]["flag"], (string)json["data"][i]["sport"]);
        copy.GetComponent<Pronostico>().setSport((string)json["data"][i]["sport"]);
        
      } // for
      
    } else {

      // mostro errore
      GameObject.Find("/mainCamera/canvas/panelPronostici/content/txtNoForecast").SetActive(true);      
      
    }
    
  } // doLoadPronostici

  
} // PanelPronostici
