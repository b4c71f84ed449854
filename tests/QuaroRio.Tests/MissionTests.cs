/*
 * Checks the mission controller directly: With seeds mission 1's saved values, the tests call the
 * counter's OnCurrency and OnScore and the controller's OnGame and OnFinish, and then read the
 * mission's state, description and saved values.
 */
using QuaroRio.Application.Misc;
using Xunit;
using State = QuaroRio.Application.Controller.State;

namespace QuaroRio.Tests
{
    /// <summary>Mission: progress to completion, descriptions, and the game budget's reset.</summary>
    public class MissionTests
    {
        /// <summary>The saved values of mission 1: type 1 games, 2 coins, 3 points; behaviour 1 in
        /// a number of games, 2 progressive.</summary>
        private static Play With(int type, int behaviour, int complete, int games = 0, int plays = 0)
        {
            // Games and plays default to 0; each seeded mission pays 40 coins.
            return new Play(("missions.index", 1), ("missions.1", 1), ("missions.1.state", 1), ("missions.1.type", type),
                ("missions.1.behaviour", behaviour), ("missions.1.values.complete", complete), ("missions.1.values.games", games),
                ("missions.1.values.plays", plays), ("missions.1.values.currency", 40));
        }

        [Fact]
        public void Coins_CountTowardsTheTargetUntilCompleteWithANotice()
        {
            // A coin mission without a game limit, target 30.
            using var p = With(2, 2, 30);
            var mission = p.C.controllers.mission.GetCurrentMission();
            p.C.counter.OnCurrency(20);
            // Spent coins do not count against the total: 20 + 10 reaches 30 below, while 20 - 15
            // + 10 would be only 15.
            p.C.counter.OnCurrency(-15);
            // Points do not count toward a coin mission.
            p.C.counter.OnScore(50);
            Assert.Equal(Mission.State.NORMAL, mission.state);
            p.C.counter.OnCurrency(10);
            Assert.Equal(Mission.State.COMPLETE, mission.state);
            Assert.Equal("MISSION COMPLETE!", p.Text("hud.notice"));
            Assert.Equal((int)Mission.State.COMPLETE, p.Stored("missions.1.state"));
        }

        [Theory]
        [InlineData(1, 2, 3, 0, 0, "PLAY 3 GAMES")]
        [InlineData(2, 2, 20, 0, 0, "COLLECT 20 GEMS")]
        [InlineData(2, 1, 30, 2, 0, "COLLECT 30 GEMS IN 2 GAMES")]
        [InlineData(2, 1, 30, 3, 1, "COLLECT 30 GEMS (2 GAMES LEFT)")]
        [InlineData(3, 1, 2000, 2, 1, "GET 2000 POINTS (1 GAME LEFT)")]
        [InlineData(3, 2, 4000, 0, 0, "GET 4000 POINTS")]
        public void Description_NamesTheGoalAndTheGamesLeft(int type, int behaviour, int complete, int games, int plays, string text)
        {
            // For example, games 3 with plays 1 gives 3 - 1 = 2 games left, and with no play yet
            // the text reads "IN 2 GAMES".
            using var p = With(type, behaviour, complete, games, plays);
            Assert.Equal(text, p.C.controllers.mission.GetCurrentMissionDescription());
        }

        [Fact]
        public void GameBudget_SpentWithoutReachingTheTargetStartsTheMissionAgain()
        {
            // 100 coins within 2 games.
            using var p = With(2, 1, 100, 2);
            var missions = p.C.controllers.mission;
            p.C.counter.OnCurrency(30);
            p.C.p = State.REVIVE;
            // Finishing the first game with 30 of 100 leaves one game, and the mission's start
            // holds those 30.
            missions.OnFinish();
            // A short wait lets the finish handling complete.
            p.Wait(0.2f);
            Assert.Equal("COLLECT 100 GEMS (1 GAME LEFT)", missions.GetCurrentMissionDescription());
            Assert.Equal(30, missions.GetCurrentMission().values.start);

            missions.OnGame();
            // 30 + 10 = 40 is still short of 100 when the second and last game ends.
            p.C.counter.OnCurrency(10);
            p.C.p = State.REVIVE;
            missions.OnFinish();
            p.Wait(0.2f);
            var mission = missions.GetCurrentMission();
            // With the budget spent, start, current and plays all go back to 0 and the mission
            // begins again.
            Assert.Equal((0, 0, 0), (mission.values.start, mission.values.current, mission.values.plays));
            Assert.Equal(Mission.State.NORMAL, mission.state);
            Assert.Equal("COLLECT 100 GEMS IN 2 GAMES", missions.GetCurrentMissionDescription());
            Assert.Equal(0, p.Stored("missions.1.values.plays"));
        }
    }
}
