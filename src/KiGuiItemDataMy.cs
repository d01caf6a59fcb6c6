/// <summary>
/// One row of the player's own consignments. It shows like a buy row, but its preview offers taking
/// the item back, or collecting the money once it has sold ("daban").
/// </summary>
public class KiGuiItemDataMy : KiGuiItemData
{
    protected override string GetSource()
    {
        return Cover.Bool(_data["daban"]) ? "kigui_nhantien" : "kigui_goxuong";
    }

    protected override void CallParent()
    {
        KiGuiKiGuiMy.Instance.CallFromChild(_index);
    }
}
