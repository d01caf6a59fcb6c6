namespace Script.Main.MapGame
{
    /// <summary>
    /// One leaf area of the map in world units, built by MapGameController from a marker's position
    /// and scale; HoaRoiCuaPhat lands leaves inside it while the player stands in it.
    /// </summary>
    public class HoaRoi
    {
        public float Xmin;
        public float Xmax;
        public float Ymin;
        public float Ymax;
    }
}
