using QuaroRio.Application.Entities;
using QuaroRio.Application.Misc;

namespace QuaroRio.Application
{
    /// <summary>
    /// Holds the current mission (its index is stored under "missions.index", the first is 1) and
    /// forwards the game's events to it. A complete mission pays its coins when the next run
    /// starts, and the next mission takes its place.
    /// </summary>
    public class ControllerMission : Entity
    {
        protected Mission mission;

        public virtual Mission GetCurrentMission()
        {
            if (mission == null)
                mission = new Mission(controller, Storage.GetInt("missions.index", 1));

            return mission;
        }

        public virtual int GetCurrentMissionIndex()
        {
            return GetCurrentMission().GetIndex();
        }

        public virtual string GetCurrentMissionDescription()
        {
            return GetCurrentMission().GetDescription();
        }

        public virtual int GetCompleteMissions()
        {
            return GetCurrentMissionIndex() - 1;
        }

        /// <summary>
        /// Moves on to the next mission without paying the current one.
        /// </summary>
        public virtual void SkipMission()
        {
            mission = new Mission(controller, GetCurrentMissionIndex() + 1);
            Storage.SetInt("missions.index", mission.GetIndex());
            Storage.Save();
        }

        public virtual void OnGame()
        {
            if (GetCurrentMission().state == Mission.State.COMPLETE)
            {
                controller.counter.OnCurrency(mission.values.currency);
                controller.counter.Save();
                SkipMission();
            }

            GetCurrentMission().OnGame();
        }

        public virtual void OnFinish() { GetCurrentMission().OnFinish(); }

        public virtual void OnRevive() { GetCurrentMission().OnRevive(); }

        public virtual void OnStore() { GetCurrentMission().OnStore(); }

        public virtual void OnRent() { GetCurrentMission().OnRent(); }

        public virtual void OnMore() { GetCurrentMission().OnMore(); }

        public virtual void OnWheel() { GetCurrentMission().OnWheel(); }

        public virtual void OnCapture() { GetCurrentMission().OnCapture(); }

        public virtual void OnPromotion() { GetCurrentMission().OnPromotion(); }

        public virtual void OnScore(int value) { GetCurrentMission().OnScore(value); }

        /// <summary>
        /// Only coins gained count; spending does not undo progress.
        /// </summary>
        public virtual void OnCurrency(int value)
        {
            if (value > 0)
                GetCurrentMission().OnCurrency(value);
        }
    }
}
