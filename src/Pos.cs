/// <summary>
/// Plain data: a rectangle's position and size, locally and in world space.
/// </summary>
public class Pos
{
    public float x;
    public float y;
    public float width;
    public float height;
    public float worldX;
    public float worldY;
    public float worldWidth;
    public float worldHeight;
}
