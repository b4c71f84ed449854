/*
 * Drives the generator components on this object's direct children. OnGame resets the children
 * when controller.p is FINISH, NONE or REVIVE and then activates all of them, while OnLose
 * deactivates all of them and OnFinish resets them. During the prepare and game updates,
 * UpdateComponents repeatedly asks each child to create content until no child reports more work.
 * Every direct child must carry a Generators.Components component, or the call on the null
 * GetComponent result throws.
 */
namespace QuaroRio.Application
{
    using UnityEngine;

    public class Generator : QuaroRio.Application.Entities.Entity
    {
        [Header("Generator refrences")]
        public Components components;

        [Header("Generator settings")]
        public float distance;

        #region State & Update

        public virtual void OnGame()
        {
            switch (controller.p)
            {
                case Controller.State.FINISH:
                case Controller.State.NONE:
                case Controller.State.REVIVE:
                    {
                        Reset();
                    }
                    break;
            }

            // Activation comes after any reset, so every component starts the run active.
            foreach (Transform child in transform)
            {
                child.GetComponent<QuaroRio.Application.Generators.Components>().active = true;
            }
        }

        public virtual void OnFinish()
        {
            Reset();
        }

        public virtual void OnRevive()
        {
        }



        /// <summary>
        /// Environment calls this at the start of OnGame too, so components are inactive until
        /// OnGame turns them back on.
        /// </summary>
        public virtual void OnLose()
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<QuaroRio.Application.Generators.Components>().active = false;
            }
        }

        public virtual void OnStore()
        {
        }

        public virtual void OnRent()
        {
        }

        public virtual void OnMore()
        {
        }

        public virtual void OnWheel()
        {
        }

        public virtual void OnCapture()
        {
        }

        public virtual void OnPromotion()
        {
        }
        #endregion

        #region Reset & Update

        public virtual void Reset()
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<QuaroRio.Application.Generators.Components>().Reset();
            }
        }

        public virtual void UpdateMenu()
        {
        }

        public virtual void UpdatePrepare()
        {
            UpdateComponents();
        }

        public virtual void UpdateGame()
        {
            UpdateComponents();
        }

        public virtual void UpdateFinish()
        {
        }
        public virtual void UpdateRevive()
        {
        }
        public virtual void UpdateStore()
        {
        }

        public virtual void UpdateRent()
        {
        }

        public virtual void UpdateMore()
        {
        }

        public virtual void UpdateWheel()
        {
        }

        public virtual void UpdateCapture()
        {
        }

        public virtual void UpdatePromotion()
        {
        }

        public virtual void UpdateComponents()
        {
            // Runs passes over all children, calling Create on each one. Another pass follows
            // whenever any child's State() returned true. If a component's State() never returns
            // false, this call does not return.
            bool stop = false;

            while (stop == false)
            {
                stop = true;

                for (int i = 0; i < transform.childCount; i++)
                {
                    var component = transform.GetChild(i).GetComponent<QuaroRio.Application.Generators.Components>();
                    component.Create();

                    if (component.State())
                        stop = false;
                }
            }
        }

        [System.Serializable]
        public struct Components
        {
            /// <summary>
            /// A direct reference to the plate generator, which Environment.OnGame re-enables on
            /// its own after a revive.
            /// </summary>
            public QuaroRio.Application.Generators.Plate plate;
        }
        #endregion
    }

}
