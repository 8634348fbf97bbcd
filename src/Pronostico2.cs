/*
 * Fills a card's child UI elements exactly as Pronostico does, with the same child paths and the
 * same Resources fallbacks for flag, logos and sport. It adds setOutcome for a header/outcome
 * image. Each setter finds its child relative to this object and writes a Text's text or an
 * Image's sprite, independently of the others.
 */
using UnityEngine;

public class Pronostico2 : MonoBehaviour
{
		/// <summary>
		/// Empty; the component is created by Unity and configured only through the setters.
		/// </summary>
		public Pronostico2 ()
		{
		}
	
		// set date
		public void setDate (string s)
		{
				// Paths are relative to this object; if the child does not exist, Find returns
				// null and the GetComponent call throws.
				Transform date = this.gameObject.transform.Find ("header/date");
				date.GetComponent<UnityEngine.UI.Text>().text = s;
		}
	
		// set home name
		public void setHomeName (string s)
		{
				Transform homeName = this.gameObject.transform.Find ("homeTeam/name");
				homeName.GetComponent<UnityEngine.UI.Text>().text = s;
		}
	
		// set visitor name
		public void setVisitingName (string s)
		{
				Transform visitingName = this.gameObject.transform.Find ("visitingTeam/name");
				visitingName.GetComponent<UnityEngine.UI.Text>().text = s;
		}
	
		// set betting
		public void setBetting (string s)
		{
				Transform betting = this.gameObject.transform.Find ("betting/value");
				betting.GetComponent<UnityEngine.UI.Text>().text = s;
		}
	
		// set forecast
		public void setForecast (string s)
		{
				Transform forecast = this.gameObject.transform.Find ("forecast");
				forecast.GetComponent<UnityEngine.UI.Text>().text = s;
		}
	
		// set comment
		public void setComment (string s)
		{
				Transform comment = this.gameObject.transform.Find ("comment/text");
				comment.GetComponent<UnityEngine.UI.Text>().text = s;
		}
		
		// set flag
		public void setFlag (string s)
		{
				Transform flag = this.gameObject.transform.Find ("header/flag");
				// An unmatched flag name falls back to images/bandiere/altro.
				Sprite result = (Sprite)Resources.Load ("images/bandiere/" + s, typeof(Sprite));
				if (result == null) {
						result = (Sprite)Resources.Load ("images/bandiere/altro", typeof(Sprite));
				}
				flag.GetComponent<UnityEngine.UI.Image>().sprite = result;
		}
		
		// set outcome
		public void setOutcome (string s)
		{
				Transform outcome = this.gameObject.transform.Find ("header/outcome");
				// Loads straight from the images root with no fallback, so an unknown name sets
				// the sprite to null.
				Sprite result = (Sprite)Resources.Load ("images/" + s, typeof(Sprite));
				outcome.GetComponent<UnityEngine.UI.Image>().sprite = result;
		}
		
		// set home logo
		public void setHomeLogo (string s, string sport)
		{
				Transform logo = this.gameObject.transform.Find ("homeTeam/logo");
				// Tries the team sprite, then the sport sprite, then images/squadre/falchetto,
				// taking the first one Resources.Load finds.
				Sprite result = (Sprite)Resources.Load ("images/squadre/" + s, typeof(Sprite));
				if (result == null) {
						result = (Sprite)Resources.Load ("images/sport/" + sport, typeof(Sprite));
						if (result == null) {
								result = (Sprite)Resources.Load ("images/squadre/falchetto", typeof(Sprite));
						}
				}
				logo.GetComponent<UnityEngine.UI.Image>().sprite = result;
		}
	
		// set visiting logo
		public void setVisitingLogo (string s, string sport)
		{
				Transform logo = this.gameObject.transform.Find ("visitingTeam/logo");
				// Same chain as the home logo, applied to the visiting team's child.
				Sprite result = (Sprite)Resources.Load ("images/squadre/" + s, typeof(Sprite));
				if (result == null) {
						result = (Sprite)Resources.Load ("images/sport/" + sport, typeof(Sprite));
						if (result == null) {
								result = (Sprite)Resources.Load ("images/squadre/falchetto", typeof(Sprite));
						}
				}
				logo.GetComponent<UnityEngine.UI.Image>().sprite = result;
		}
	
		// set sport logo
		public void setSport (string s)
		{
				Transform sport = this.gameObject.transform.Find ("header/sport");
				// A sport sprite that is not found falls back to images/squadre/falchetto.
				Sprite result = (Sprite)Resources.Load ("images/sport/" + s, typeof(Sprite));
				if (result == null) {
						result = (Sprite)Resources.Load ("images/squadre/falchetto", typeof(Sprite));
				}
				sport.GetComponent<UnityEngine.UI.Image>().sprite = result;
		}
}
