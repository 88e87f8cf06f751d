/*
 * Localizes the TextMeshPro or TextMeshProUGUI text on the same object at startup, using the name
 * of the serialized enum value as the lookup key. Each SetText overload swaps in the translated
 * string, then calls its matching SetTextSize, which changes the font and size based on the
 * device's system language. Start also stores this component in the static instance field, so the
 * last one to start is the one held there.
 */
using UnityEngine;
using TMPro;
public class TextLocalizator : MonoBehaviour
{
    public static TextLocalizator instance;
    [SerializeField] private TextLocalizatorEnum.TextState textKey;
    [SerializeField] private float SmallSize;
    [SerializeField] private float SmallSize2;
    public GameFontData gameFontData;
    void Start()
    {
        instance = this;
        // The object is checked for both text component types, so an object carrying either kind,
        // or both, gets localized.
        TextMeshPro textComponent = gameObject.GetComponent<TextMeshPro>();
        if (textComponent != null)
        {
            this.SetText(textComponent, textKey.ToString());
        }
        TextMeshProUGUI uguiTextComponent = gameObject.GetComponent<TextMeshProUGUI>();
        if (uguiTextComponent != null)
        {
            this.SetText(uguiTextComponent, textKey.ToString());
        }
    }
    public string SetText(TextMeshPro textComponent, string textKey)
    {
        // The text is replaced only when the component exists, the key is non-empty and the active
        // language is not English. Otherwise the text set in the editor is kept and returned
        // unchanged.
        if (textComponent != null && !string.IsNullOrEmpty(textKey.ToString()) && LocalizationText.Instance.languageName != "English")
        {
            textComponent.text = LocalizationText.Instance.GetText(textKey.ToString());
            SetTextSize(textComponent);
        }
        return textComponent.text;
    }
    public void SetTextSize(TextMeshPro textComponent)
    {
        // The decision uses the device's system language, not LocalizationText's languageName.
        var lang = Application.systemLanguage;
        // Both sizes must be non-zero, so leaving either at 0 in the inspector turns off all font
        // and size changes. For example, with SmallSize 5 and SmallSize2 4, a German device gets
        // fontSize 4, a Spanish one gets 5, and a Chinese one gets only the font swap.
        if (SmallSize != 0 && SmallSize2 != 0)
        {
            // Korean gets both the swapped font and SmallSize2, because it appears in this check
            // and in the next one.
            if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.Korean)
            {
                textComponent.font = gameFontData.GetFont();
            }
            if (lang == SystemLanguage.German || lang == SystemLanguage.Japanese || lang == SystemLanguage.Korean)
            {
                textComponent.fontSize = SmallSize2;
            }
            else
            if (lang == SystemLanguage.Spanish || lang == SystemLanguage.Portuguese)
            {
                textComponent.fontSize = SmallSize;
            }
            if (lang == SystemLanguage.Russian)
            {
                textComponent.fontSize = SmallSize2;
            }
        }
    }
    ///TextMeshProUGUI
    public string SetText(TextMeshProUGUI textComponent, string textKey)
    {
        if (textComponent != null && !string.IsNullOrEmpty(textKey.ToString()) && LocalizationText.Instance.languageName != "English")
        {
            textComponent.text = LocalizationText.Instance.GetText(textKey.ToString());
            SetTextSize(textComponent);
        }
        return textComponent.text;
    }
    public void SetTextSize(TextMeshProUGUI textComponent)
    {
        // Same rules as the TextMeshPro overload above, applied to the UGUI text component.
        var lang = Application.systemLanguage;
        if (SmallSize != 0 && SmallSize2 != 0)
        {
            if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.Korean)
            {
                textComponent.font = gameFontData.GetFont();
            }
            if (lang == SystemLanguage.German || lang == SystemLanguage.Japanese || lang == SystemLanguage.Korean)
            {
                textComponent.fontSize = SmallSize2;
            }
            else
            if (lang == SystemLanguage.Spanish || lang == SystemLanguage.Portuguese)
            {
                textComponent.fontSize = SmallSize;
            }
            if (lang == SystemLanguage.Russian)
            {
                textComponent.fontSize = SmallSize2;
            }
        }
    }
}
