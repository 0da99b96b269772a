using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Mathematics;

namespace Asteriod_Lander
{
    /// <summary>
    /// One level of Levels.xml: its name, where the pad stands and its asteroids.
    /// </summary>
    public class Stage
    {
        public string Name = "";
        public Vector2 LandingPadPosition = new Vector2(0, 0);
        public List<AsteriodStageData> listAsteriodStageData = new List<AsteriodStageData>();
    }
}
