/*
 * Opens external social, website and email links with Application.OpenURL when its buttons fire;
 * enabling or disabling it does nothing.
 */
using UnityEngine;

public class PanelMinono:MainPanel {
	
	public PanelMinono() {
	}
	public void OnEnable ()
	{
	}
	public void OnDisable ()
	{

	}
    public void twitter()
	{
		Application.OpenURL ("https://twitter.com/exampletips");
	}
	public void facebook()
	{
		Application.OpenURL ("http://www.facebook.com/exampletips");
	}
	public void website()
	{
		Application.OpenURL ("http://www.tips.example");
	}
	public void email()
	{
		Application.OpenURL ("mailto:info@tips.example");	
	}

	
	
}
