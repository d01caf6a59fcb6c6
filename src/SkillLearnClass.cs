using System.Collections.Generic;

/// <summary>
/// One learnable skill from the shared data ("skillLearnClass").
/// </summary>
[System.Serializable]
public class SkillLearnClass
{
    public string id = "";
    /// <summary>
    /// The class (he) that may learn it; 0 means every class.
    /// </summary>
    public byte who;
    /// <summary>
    /// Skills that rule this one out: holding any of them hides it from the list.
    /// </summary>
    public List<string> check = new List<string>();
}
