/*
 * Holds one TextMeshPro font asset per supported language, assigned in the editor, and hands out
 * the one used for Chinese text.
 */
using System;
using UnityEngine;
using TMPro;

[Serializable]
[CreateAssetMenu(fileName = "GameFontData", menuName = "Data/GameFontData")]
public class GameFontData : ScriptableObject {

	public TMP_FontAsset English;
	public TMP_FontAsset Korean;
	public TMP_FontAsset ChineseSimplified;
	public TMP_FontAsset ChineseTraditional;
	public TMP_FontAsset Japanese;
	public TMP_FontAsset French;
	public TMP_FontAsset German;
	public TMP_FontAsset Spanish;
	public TMP_FontAsset Portugues;
	public TMP_FontAsset Italian;
	public TMP_FontAsset Russian;
	public TMP_FontAsset Arabic;

	/// <summary>
	/// Chinese and ChineseSimplified both map to the ChineseSimplified font, and any language
	/// without a branch gives null.
	/// </summary>
	TMP_FontAsset GetFontAssetByLanguage(GameLanguage language){
		if(language == GameLanguage.English) return English;
		if(language == GameLanguage.Korean) return Korean;
		if(language == GameLanguage.Chinese) return ChineseSimplified;
		if(language == GameLanguage.ChineseSimplified) return ChineseSimplified;
		if(language == GameLanguage.ChineseTraditional) return ChineseTraditional;
		if(language == GameLanguage.Japanese) return Japanese;
		if(language == GameLanguage.French) return French;
		if(language == GameLanguage.German) return German;
		if(language == GameLanguage.Spanish) return Spanish;
		if(language == GameLanguage.Portugues) return Portugues;
		if(language == GameLanguage.Italian) return Italian;
		if(language == GameLanguage.Russian) return Russian;
		if(language == GameLanguage.Arabic) return Arabic;
		return null;
	}
	/// <summary>
	/// Ignores the current language and always returns the ChineseSimplified asset, which is null
	/// if it was never assigned.
	/// </summary>
	public TMP_FontAsset GetFont(){
		return GetFontAssetByLanguage(GameLanguage.ChineseSimplified);
	}
}
