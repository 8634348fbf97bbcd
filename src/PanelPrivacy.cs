/*
 * Holds the privacy panel; its enable and disable handlers do nothing.
 */
using UnityEngine;

public class PanelPrivacy:MainPanel {
	
	public PanelPrivacy() {
	}
	public void OnEnable ()
	{
	}
	public void OnDisable ()
	{

	}
    
	
}
