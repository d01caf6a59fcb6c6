using System.Collections.Generic;

/// <summary>
/// Holds a texture's sprite list; Width and Height may be left at zero.
/// </summary>
public class SpriteJson
{
    public string Images; // hoặc Image nếu muốn ép lấy base name từ Sprites
    public List<SpriteData> Sprites; // danh sách sprite
    public int Width; // chiều rộng texture (optional)
    public int Height; // chiều cao texture (optional)

    public SpriteJson()
    {
    }
}
