namespace Geometry
{
    /// <summary>
    /// The map scene: whether it is shown and its level, both set by the game.
    /// </summary>
    public class GMap
    {
        public static GMap Instance { get; } = new GMap();

        public bool Visible { get; set; }

        private int globalLevel;

        /// <summary>
        /// The map's level; 0 while it has none.
        /// </summary>
        public int GetGlobalLevel() => globalLevel;

        public void SetGlobalLevel(int level) => globalLevel = level;
    }
}
