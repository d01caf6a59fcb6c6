/// <summary>
/// One entry of lang/lang.json: the language code, its shown name, the version of its texts and
/// the font asset to use ("default" keeps the serialized font).
/// </summary>
[System.Serializable]
public class LanguagesClass
{
    public string lang = "";
    public string name = "";
    /// <summary>
    /// Raised by the server when the texts change, so a saved copy of an older version is fetched
    /// again.
    /// </summary>
    public sbyte version;
    public string font = "default";
}
