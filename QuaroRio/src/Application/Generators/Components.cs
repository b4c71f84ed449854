/*
 * Stores a generated piece's position and an active flag; State tells whether an active piece lies
 * within the generator's distance of the character, and Reset zeroes the position for reuse.
 */
using UnityEngine;

using QuaroRio.Utilities;

namespace QuaroRio.Application.Generators
{
    public class Components : MonoBehaviour
    {
        [Header("Component references")]
        public Controller controller;

        [Header("Component settings")]
        public bool active;
        public Vector3 position;

        // Virtual methods

        public virtual void Reset()
        {
            position.x = 0;
            position.y = 0;
            position.z = 0;
        }

        public virtual void Create()
        {

        }

        public virtual bool State()
        {
            // If component is active then do next thing
            if (active)
            {
                // Character height is taken relative to the environment parent: y 10, a relative
                // height of 4 and a distance of 8 give 6 < 8, so the result is true.
                return Math.Abs(position.y - (controller.character.transform.position.y - controller.environment.parent.transform.position.y)) < controller.generator.distance;
            }

            // Default
            else
            {
                return false;
            }
        }

        public virtual Vector3 GetPosition()
        {
            return position;
        }
    }
}
