using System;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application
{
    /// <summary>
    /// Holds the other application the "more games" tile advertises (scene data).
    /// </summary>
    public class ControllerApplications : Entity
    {
        public class Structure
        {
            [Serializable]
            public class Application
            {
                public string id;
                public string name;
                public string bundle;
            }
        }

        public Structure.Application application;

        public virtual Structure.Application GetApplication()
        {
            return application;
        }
    }
}
