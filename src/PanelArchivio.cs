/*
 * Fetches an archive list from the server and rebuilds it as prefab rows under the panel's
 * content. OnEnable hides the empty-archive message and calls loadPronostici, which POSTs to
 * archivio.php and starts a coroutine. When the request finishes without error, doLoadPronostici
 * parses the JSON, destroys earlier rows, and then either instantiates one row per entry or shows
 * the empty message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using SimpleJSON;

public class PanelArchivio:MainPanel {
	
	public PanelArchivio() {
	}
	public void OnEnable ()
	{
		GameObject.Find("/mainCamera/canvas/panelArchivio/content/txtNoArchive").SetActive(false);
		loadPronostici ();
	}
	public void OnDisable ()
	{

	}
    public void loadPronostici()
	{
		GameControl gameControl=GameObject.Find("/scripts/gameControl").GetComponent<GameControl>();
		string url=gameControl.apiURL+"archivio.php";
		WWWForm form = new WWWForm();
		// WWW with a form sends a POST, and this field gives the form a body; its value is not
		// read anywhere here.
		form.AddField("name","value");//la post va eseguita
		WWW www = new WWW(url,form);
		StartCoroutine(waitForPronostici(www));		
	}
	
	private IEnumerator waitForPronostici(WWW www)
	{
		yield return www; 
		
		if (www.error == null) {
			doLoadPronostici(www);
			
			
		} 
		else 
		{	Debug.Log ("errore: "+www.error.ToString());
			
		}
	}
	
	private void doLoadPronostici(WWW data)
	{
		var N=JSON.Parse(data.text);		
		//prima rimuovo tutti i pogli
		GameObject[] objs=GameObject.FindGameObjectsWithTag("auto");
		foreach(GameObject obj in objs)
		{
			GameObject.DestroyImmediate(obj);	
		}
		// Rows are built only when status is "ok" and the count is above zero; any other status,
		// or a count of 0, shows the empty-archive text instead.
		if(N["status"].Value.Equals("ok") && N["npronostici"].AsInt>0)
		{
			int npronostici=N["npronostici"].AsInt;
			GameObject prefab=(GameObject)Resources.Load("prefabs/pronostico2");
			//generazione lista
			for(int i=0;i<npronostici;i++)
			{				
				// With npronostici 3, indices 0 to 2 each create one row, appended under content
				// in response order; an index past the end of data yields a JSONLazyCreator from
				// the array indexer instead of an exception.
				GameObject p2=GameObject.Instantiate<GameObject>(prefab);
				p2.transform.SetParent( GameObject.Find("/mainCamera/canvas/panelArchivio/content").GetComponent<Transform>(),false);
				p2.tag="auto";
				p2.SetActive(true);
				p2.GetComponent<Pronostico2>().setDate((string)N["data"][i]["date"]);
				p2.GetComponent<Pronostico2>().setHomeName((string)N["data"][i]["homeName"]);
				p2.GetComponent<Pronostico2>().setVisitingName((string)N["data"][i]["visitingName"]);
				p2.GetComponent<Pronostico2>().setBetting((string)N["data"][i]["betting"]);
				p2.GetComponent<Pronostico2>().setForecast((string)N["data"][i]["forecast"]);
				p2.GetComponent<Pronostico2>().setComment((string)N["data"][i]["comment"]);
				p2.GetComponent<Pronostico2>().setFlag((string)N["data"][i]["flag"]);
				p2.GetComponent<Pronostico2>().setHomeLogo((string)N["data"][i]["flag"],(string)N["data"][i]["sport"]);
				p2.GetComponent<Pronostico2>().setVisitingLogo((string)N["data"][i]["flag"],(string)N["data"][i]["sport"]);
				p2.GetComponent<Pronostico2>().setSport((string)N["data"][i]["sport"]);
				p2.GetComponent<Pronostico2>().setOutcome((string)N["data"][i]["outcome"]);
			}
			
		}else{	
			GameObject.Find("/mainCamera/canvas/panelArchivio/content/txtNoArchive").SetActive(true);
		}
	}
	
	
	
}
