/*
 * Swaps the TextMeshPro font across a UI hierarchy to match the chosen language.
 * UpdateFontForAssets finds the language's entry in Cache.ListLanguages and then takes one of two
 * paths. Either it applies the serialized default font, or a coroutine polls once a second until
 * the fonts bundle file exists, loads the named font and unloads the bundle. Applying a font walks
 * every descendant of the UI root. It replaces only texts whose font name matches the previously
 * applied font, then records the new name for the next swap.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using TMPro;

public class FontMain : MonoBehaviour
{
    public static FontMain Instance;
    [SerializeField] private TMP_FontAsset defaultFont;
    private TMP_FontAsset _cloneFont;

    [SerializeField] private Sprite backgroundRadius;
    [SerializeField] private Sprite triangle;
    [SerializeField] private GameObject UI;

    private void Awake()
    {
        // Seeding _oldNameFont with the default font's name lets the first swap recognise texts
        // that still use the default.
        Instance = this;
        _oldNameFont = defaultFont.name;
    }

    public Sprite GetBackgroundRadius()
    {
        return backgroundRadius;
    }

    public Sprite GetTriangle()
    {
        return triangle;
    }

    public TMP_FontAsset GetFont()
    {
        return _cloneFont;
    }

    public void CallUpdateFont()
    {
        StartCoroutine(WaitForUpdate());
    }

    IEnumerator WaitForUpdate()
    {
        yield return new WaitForSeconds(3f);
        UpdateFontForAssets();
    }

    public void UpdateFontForAssets()
    {
        string lang = Setting.String("lang");
        LanguagesClass val = Cache.ListLanguages.Find(p => p.lang == lang);

        // A language missing from ListLanguages makes val null, and this read then throws.
        if (val.font == "default")
        {
            UpdateFontNow(defaultFont); return;
        }

        StartCoroutine(CheckFont(val.font));
    }

    static TMP_FontAsset FindInResources(string namepth)
    {
        foreach(TMP_FontAsset val in Resources.LoadAll<TMP_FontAsset>("fonts"))
        {
            if (val.name == namepth) return val;
        }

        return null;
    }

    IEnumerator CheckFont(string namef)
    {
        // The loop has no limit, so it keeps waiting as long as the bundle file does not exist.
        while (!GetBundleSkill("fonts"))
        {
            yield return new WaitForSeconds(1);
        }

        AssetBundle file = Cache.GetBundle("fonts");
        if (!file)
        {
            Debug.Log("Không tìm thấy bundle: fonts");
            yield break;
        }

        TMP_FontAsset fontaset = file.LoadAsset<TMP_FontAsset>(namef);
        if (fontaset == null)
        {
            yield break;
        }

        UpdateFontNow(fontaset);
        // Unload(false) frees the bundle but keeps the loaded font asset, which the texts now
        // reference.
        file.Unload(false);
    }

    void UpdateFontForGameObject(GameObject obj)
    {
        TextMeshProUGUI txt = obj.transform.GetComponent<TextMeshProUGUI>();
        if (txt)
        {
            if(_cloneFont != null)
            {
                // Texts using any other font are left unchanged and their font name is printed.
                if(txt.font.name == _oldNameFont)
                {
                    txt.font = _cloneFont;
                } else
                {
                    print("font này tên là: " + txt.font.name);
                }
            } else
            {
                txt.font = defaultFont;
            }
        }

        foreach (Transform val in obj.transform)
        {
            UpdateFontForGameObject(val.gameObject);
        }
    }

    string _oldNameFont = "";
    void UpdateFontNow(TMP_FontAsset k)
    {
        _cloneFont = k;
        UpdateFontForGameObject(UI);
        _oldNameFont = k.name;
        RightUIGroup.Static.UpdateTxt();
    }

    static bool GetBundleSkill(string package)
    {
        package = Encode.MD5(package);
        if (!System.IO.File.Exists(Application.persistentDataPath + "/Bundles/" + package))
        {
            return false;
        }

        return true;
    }
}
