/*
 * Plain data holders: a named group lists events, and each event lists EventList entries carrying
 * can, max and tru counts and an item list.
 */
using System.Collections.Generic;

public class EventsGroupClass
{
    public string name = "";
    public List<EventsClass> list = new();
}

public class EventsClass
{
    public string name = "";
    public string gioithieu = "";
    public bool updated;
    public bool showX;
    public string data = "";
    public string data_name = "";
    public string data_text_can = "";
    public string data_button = "";
    public int data_max = 2000000000;
    public List<EventList> list = new();
}

public class EventList
{
    public int can;
    public int max;
    public int tru;
    /// <summary>
    /// Items are untyped object arrays, so readers must know the type of each slot.
    /// </summary>
    public List<object[]> items = new();
    public bool show = true;
}
