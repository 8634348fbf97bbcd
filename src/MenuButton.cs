/*
 * On click, finds the GameControl at /scripts/gameControl and shows this button's target panel.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
		public string target;

		// click event
		public void click ()
		{
		    
				GameControl gameControl = GameObject.Find ("/scripts/gameControl").GetComponent<GameControl>();
				gameControl.showPanel (target);
		}
}
