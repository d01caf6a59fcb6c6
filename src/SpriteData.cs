/// <summary>
/// One frame of a SpriteJson sheet, read CSS-style: BackgroundPosition is the negative offset of
/// the frame in the texture, Width and Height its size in pixels.
/// </summary>
public class SpriteData
{
    public Position BackgroundPosition; // vị trí khung hình trong ảnh (số âm)
    public float Width; // chiều rộng khung hình
    public float Height; // chiều cao khung hình

    public class Position
    {
        public float X;
        public float Y;
    }
}
