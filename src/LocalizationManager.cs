/*
 * Looks up text by key. LocalizationManager loads one JSON file of key/text pairs into
 * listOfTextNod, using the Portuguese file when the system language is Portuguese and the English
 * one otherwise, and serves strings through the static GetText. Localization components replace
 * their Text content with the looked-up value in Awake.
 */
using UnityEngine;


[System.Serializable]
public class TextNod
{
	public string	key;
	public string	text;
}

[System.Serializable]
public class ListOfTextNod
{
    public TextNod[] list = new TextNod[1];
}

public class Localization : MonoBehaviour
{
    public string key;
    
	void Awake()
	{
        string value = LocalizationManager.GetText(key);
        
        // An empty result comes only when no manager exists yet; an unknown key returns #key#, and
        // that is shown.
        if(value.Length > 0)
        {
		    GetComponent<UnityEngine.UI.Text>().text = value;
		}        
	}
}

public class LocalizationManager : MonoBehaviour
{
	const int ENGLISH = 0;
	const int PORTUGUESE = 1;
	
	public TextAsset[] listOfLocalizationFiles;
	
	public ListOfTextNod listOfTextNod;
	
	private static LocalizationManager instance;
    
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
        
		instance = this;
        
		LoadLocalization();
	}
	
	public static void LoadLocalization()
	{
		if(Application.systemLanguage == SystemLanguage.Portuguese)
			JsonUtility.FromJsonOverwrite(instance.listOfLocalizationFiles[PORTUGUESE].text,instance.listOfTextNod);
		else
			JsonUtility.FromJsonOverwrite(instance.listOfLocalizationFiles[ENGLISH].text,instance.listOfTextNod);
	}
	
	public static string GetText(string key)
	{
		if(instance != null)
		{			
			// The search is linear, so with duplicate keys the first match wins.
			foreach(TextNod textNod in instance.listOfTextNod.list)
			{
				if(textNod.key == key)
				{
					return ToolBox.FormatText(textNod.text);
				}
			}
			// A missing key comes back wrapped in #, so "title" gives "#title#".
			return "#"+key+"#";
		}
		return string.Empty;
	}
}
