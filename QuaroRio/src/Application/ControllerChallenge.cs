using QuaroRio.Application.Entities;

namespace QuaroRio.Application
{
    /// <summary>
    /// Holds the challenge level data (scene data).
    /// </summary>
    public class ControllerChallenge : Entity
    {
        public LevelData levelData;

        public virtual LevelData GetLevelData()
        {
            return levelData;
        }
    }
}
