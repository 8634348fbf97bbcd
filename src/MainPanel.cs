/*
 * Holds the name GameControl.showPanel matches to pick the active panel.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour
{
		public string name;

		// return name
		public string getName ()
		{
				return name;
		}
}
