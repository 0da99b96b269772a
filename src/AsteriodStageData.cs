using FarseerGames.FarseerPhysics.Mathematics;

namespace Asteriod_Lander
{
    /// <summary>
    /// One asteroid of a level: where it stands, its picture and its scale.
    /// </summary>
    public class AsteriodStageData
    {
        public Vector2 asteriodPosition = new Vector2(0, 0);
        public float Scale = 1;
        public string ImageName = "";
    }
}
