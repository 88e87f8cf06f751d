/*
 * Loads localized strings for one language from an XML resource into a key-to-text dictionary and
 * serves them by key. Awake makes the component a persistent singleton and picks the language:
 * Chinese system languages get ChineseSimplified and all others get English. CreateContent parses
 * the resource again whenever the language changes, and SetTextSize swaps in the Chinese font for
 * Chinese languages.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using TMPro;

public class LocalizationText : MonoBehaviour {

	[HideInInspector]
	public string languageName;
	/// <summary>
	/// Set by the latest Awake; the GameObject survives scene loads.
	/// </summary>
	public static LocalizationText Instance;
	[SerializeField]
	public GameFontData gameFontData;

	private IDictionary<string, string> _content = new Dictionary<string, string>();

	void Awake(){
		DontDestroyOnLoad(gameObject);
		Instance = this;
		Initialize();
	}
	void Initialize(){
		switch(Application.systemLanguage){
			case SystemLanguage.Italian:
			case SystemLanguage.Japanese:
			case SystemLanguage.Korean:
			case SystemLanguage.Portuguese:
			case SystemLanguage.Russian:
			case SystemLanguage.French:
			case SystemLanguage.German:
			case SystemLanguage.English:
			case SystemLanguage.Spanish:
				languageName = SystemLanguage.English.ToString();
				Debug.Log("-----------1");
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				languageName = SystemLanguage.ChineseSimplified.ToString();
				Debug.Log("-----------2" + languageName);
				break;
			default:
				languageName = SystemLanguage.English.ToString();
				Debug.Log("-----------3");
				break;
		}
		CreateContent();
	}
	public void LanguageOnChanged(SystemLanguage language){
		languageName = language.ToString();
		CreateContent();
	}
	public string GetText(string key){
		string text;
		Content.TryGetValue(key, out text);
		// Missing or empty entries fall back to the key itself, so untranslated keys show as their
		// names.
		return string.IsNullOrEmpty(text) ? key : text;
	}
	IDictionary<string, string> Content {
		get {
			// Rebuilds lazily if the dictionary has been emptied.
			if(_content == null || _content.Count == 0){
				CreateContent();
			}
			return _content;
		}
	}
	void AddContent(XmlNode xNode){
		foreach(XmlNode node in xNode.ChildNodes){
			if(node.LocalName == "TextKey"){
				string key = node.Attributes.GetNamedItem("name").Value;
				foreach(XmlNode entry in node){
					if(entry.LocalName == languageName){
						string text = entry.InnerText;
						// A key seen twice is stored as an error message instead of either text,
						// and any later repeat gets the same message.
						if(_content.ContainsKey(key)){
							_content.Remove(key);
							_content.Add(key, key + " has been found multiple times in the XML allowed only once!");
						}else{
							// An empty translation becomes "Not found: " plus the key; any other
							// text has its escape pairs expanded.
							_content.Add(key, string.IsNullOrEmpty(text) ? "Not found: " + key : text.UnescapeCharacters());
						}
						break;
					}
				}
			}
		}
	}
	void CreateContent(){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		StringReader reader = new StringReader(Resources.Load<TextAsset>("FlipFlopLocalTexts").text);
		xmlDoc.LoadXml(reader.ReadToEnd());
		if(_content != null){
			_content.Clear();
		}
		// Takes the document's second top-level node as the root, so the resource needs one node,
		// such as an XML declaration, before its root element.
		XmlNode root = xmlDoc.ChildNodes.Item(1);
		AddContent(root);
	}
	public void SetTextSize(TextMeshPro textComponent){
		// Both setters store a SystemLanguage name through ToString, and Enum.Parse reads that
		// name back.
		SystemLanguage language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), languageName);
		if(language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional){
			textComponent.font = gameFontData.GetFont();
		}
	}
	public void SetTextSize(TextMeshProUGUI textComponent){
		SystemLanguage language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), languageName);
		if(language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional){
			textComponent.font = gameFontData.GetFont();
		}
	}
}
