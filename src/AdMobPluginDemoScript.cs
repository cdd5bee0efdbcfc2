/*
 * Fetches a JSON geolocation response over HTTP in a coroutine started from Start, reads its
 * countryCode field, upper-cases it and saves it to PlayerPrefs under LastCountryCode, retrying
 * every three seconds until a code is stored. A separate static method maps the device system
 * language to a region string with no network access.
 */
using System.Collections;
using UnityEngine;

public class AdMobPluginDemoScript : MonoBehaviour
{
	public void Start()
	{
		StartCoroutine(getGeoCodes());
	}

	public IEnumerator getGeoCodes()
	{
		// A code saved earlier makes the loop condition false, so a failed fetch then ends after
		// one attempt and its wait instead of retrying.
		bool GeoCodeObtained = !string.IsNullOrEmpty(UnityEngine.PlayerPrefs.GetString("LastCountryCode", string.Empty));
		do
		{
			WWW www = new WWW("http://ip-api.com/json");
			// Yielding the WWW object suspends the coroutine until the request completes, so error
			// and text are final below.
			yield return www;
			UnityEngine.Debug.Log(www.error + " " + www.text);
			if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
			{
				string cc = processJson(www.text).ToUpper();
				if (!string.IsNullOrEmpty(cc))
				{
					GeoCodeObtained = true;
					UnityEngine.PlayerPrefs.SetString("LastCountryCode", cc);
					// Ends the coroutine at once, skipping the three-second wait.
					yield break;
				}
			}
			yield return new WaitForSeconds(3f);
		}
		while (!GeoCodeObtained);
	}

	private string processJson(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return string.Empty;
		}
		return new OnePF.JSON(data.Trim()).ToString("countryCode");
	}

	public static string GetDeviceLocale()
	{
		// Listed East and Southeast Asian languages give "CH", listed European and Middle Eastern
		// ones "RU", and every other value, including English, falls to "US".
		switch (UnityEngine.Application.systemLanguage)
		{
		case SystemLanguage.Chinese:
		case SystemLanguage.Indonesian:
		case SystemLanguage.Japanese:
		case SystemLanguage.Korean:
		case SystemLanguage.Thai:
		case SystemLanguage.Vietnamese:
			return "CH";
		case SystemLanguage.Afrikaans:
		case SystemLanguage.Arabic:
		case SystemLanguage.Basque:
		case SystemLanguage.Belarusian:
		case SystemLanguage.Bulgarian:
		case SystemLanguage.Catalan:
		case SystemLanguage.Czech:
		case SystemLanguage.Danish:
		case SystemLanguage.Dutch:
		case SystemLanguage.Estonian:
		case SystemLanguage.Faroese:
		case SystemLanguage.Finnish:
		case SystemLanguage.French:
		case SystemLanguage.German:
		case SystemLanguage.Greek:
		case SystemLanguage.Hebrew:
		case SystemLanguage.Hungarian:
		case SystemLanguage.Icelandic:
		case SystemLanguage.Italian:
		case SystemLanguage.Latvian:
		case SystemLanguage.Lithuanian:
		case SystemLanguage.Norwegian:
		case SystemLanguage.Polish:
		case SystemLanguage.Portuguese:
		case SystemLanguage.Romanian:
		case SystemLanguage.Russian:
		case SystemLanguage.SerboCroatian:
		case SystemLanguage.Slovak:
		case SystemLanguage.Slovenian:
		case SystemLanguage.Spanish:
		case SystemLanguage.Swedish:
		case SystemLanguage.Turkish:
		case SystemLanguage.Ukrainian:
			return "RU";
		default:
			return "US";
		}
	}
}
