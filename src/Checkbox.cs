using UnityEngine;
using UnityEngine.UI;

public class Checkbox : MonoBehaviour
{
	    /// <summary>
	    /// Holds the checked flag; nothing in this class reads or changes it.
	    /// </summary>
	    public bool state;
		
		
		// Use this for initialization
	void Start ()
	{
		}
		
		// Update is called once per frame
	void Update ()
	{
		}
}
