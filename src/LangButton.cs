/*
 * Shows the icon for the current language on an Image and swaps it whenever the language changes.
 * Awake maps each sprite's name to a language, Start applies the current language, and the
 * component listens for changes only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LangButton : MonoBehaviour
{
    [Header("en fr ge pt ru sp")]//You must to name the icons like a "Languages" class constants
    public Sprite[] lang_array;
    Dictionary<Languages.Language, int> lang_icons;

    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
        ParseIcons();
    }

    void ParseIcons()
    {
        lang_icons = new Dictionary<Languages.Language, int>();

        for (int i = 0; i < lang_array.Length; i++)
        {
            if (lang_array[i] != null)
            {
                // Sprite names must match Language member names exactly; Enum.Parse throws on any
                // other name.
                Languages.Language icon_key = (Languages.Language)System.Enum.Parse(typeof(Languages.Language), lang_array[i].name);

                if (!lang_icons.ContainsKey(icon_key))
                {
                    // The array index is stored rather than the sprite; for a duplicate name the
                    // first sprite is kept and the later one is only logged.
                    lang_icons.Add(icon_key, i);
                }
                else
                {
                    Debug.Log("Key duplicate " + icon_key + " icon name : " + lang_array[i].name);
                }
            }
        }
    }

    void OnEnable()
    {
        Languages.OnLangChange += SetSprite;
    }

    void OnDisable()
    {
        Languages.OnLangChange -= SetSprite;
    }

    private void SetSprite(Languages.Language current_lang)
    {
        if (lang_icons.ContainsKey(current_lang))
        {
            img.sprite = lang_array[lang_icons[current_lang]];
        }
        else
        {
            Debug.Log("No lang icon");
        }
    }

    void Start()
    {
        Languages.Language current_language = Languages.GetLanguage();
        SetSprite(current_language);
    }
}
