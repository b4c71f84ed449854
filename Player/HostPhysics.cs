namespace QuaroRio.Player
{
    using QuaroRio.Application;
    using QuaroRio.Application.Entities;
    using UnityEngine;

    /// <summary>
    /// Unity's collision for the one contact the game has: after each fixed step, when the ball's
    /// bottom crosses a plate's top while falling, the arch under the ball stops it and
    /// OnCollisionEnter goes to the character (and to the ball for a "Fail" arch). A missing or
    /// disabled arch is a gap. While the ball rests on an arch no new contact is reported.
    /// </summary>
    public static class HostPhysics
    {
        /// <summary>
        /// Each arch covers this many degrees of its plate, from its own forward direction on.
        /// </summary>
        public const float Sector = 30;

        /// <summary>
        /// The ball's radius for a character scale of 1.
        /// </summary>
        public const float Radius = 0.5f;

        private static Controller controller;
        private static Arch resting;

        public static void Attach(Controller controller)
        {
            HostPhysics.controller = controller;
            resting = null;
            Engine.AfterFixedStep -= Step;
            Engine.AfterFixedStep += Step;
        }

        private static void Step()
        {
            var character = controller.character;
            if (character == null || !character.gameObject.activeInHierarchy)
            {
                return;
            }
            var body = character.GetComponent<Rigidbody>();
            var position = character.transform.position;
            var radius = Radius * character.transform.lossyScale.y;
            var bottom = position.y - radius;

            if (resting != null && (!Solid(resting) || bottom > resting.transform.parent.position.y + 0.01f || !Under(resting, position)))
            {
                resting = null;
            }
            if (body.isKinematic || body.velocity.y >= 0)
            {
                return;
            }

            // Where the bottom was before this step's move.
            var before = bottom - body.velocity.y * Engine.fixedStep;
            var hit = resting;
            var top = hit != null ? hit.transform.parent.position.y : float.MinValue;
            if (hit == null)
            {
                foreach (Transform child in controller.environment.parent.transform)
                {
                    var y = child.position.y;
                    if (before < y || bottom >= y || y <= top || child.GetComponent<Plate>() == null || !child.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    var arch = ArchAt(child, position);
                    if (arch != null)
                    {
                        hit = arch;
                        top = y;
                    }
                }
            }
            if (hit == null)
            {
                return;
            }

            character.transform.position = new Vector3(position.x, top + radius, position.z);
            body.velocity = Vector3.zero;
            if (hit == resting)
            {
                return;
            }
            resting = hit;
            var collision = new Collision(hit.gameObject);
            Engine.Send(character, "OnCollisionEnter", collision);
            if (hit.CompareTag("Fail") && character.ball != null)
            {
                Engine.Send(character.ball, "OnCollisionEnter", collision);
            }
        }

        /// <summary>
        /// The solid arch of the plate in the direction of the point, seen from the tower's axis,
        /// or null for a gap.
        /// </summary>
        public static Arch ArchAt(Transform plate, Vector3 point)
        {
            foreach (Transform part in plate)
            {
                var arch = part.GetComponent<Arch>();
                if (arch != null && Solid(arch) && Under(arch, point))
                {
                    return arch;
                }
            }
            return null;
        }

        private static bool Solid(Arch arch)
        {
            return arch != null && arch.gameObject.activeInHierarchy && arch.meshCollider != null && arch.meshCollider.enabled;
        }

        // Whether the point lies in the arch's sector, seen from the tower's axis.
        private static bool Under(Arch arch, Vector3 point)
        {
            var local = Quaternion.Inverse(arch.transform.rotation) * (point - arch.transform.position);
            var angle = System.Math.Atan2(local.x, local.z) * 180 / System.Math.PI;
            if (angle < 0)
            {
                angle += 360;
            }
            // Neighbouring arches meet without a seam: a point on the edge is on both.
            return angle < Sector + 0.5 || angle > 359.5;
        }
    }
}
