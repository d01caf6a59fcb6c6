/*
 * One wheel's display name, spin item id and reward entry arrays.
 */
using System.Collections.Generic;

public class LuckyWheelDefine
{
    public string name = "";
    public string item = "";
    public List<object[]> list = new List<object[]>();
}
