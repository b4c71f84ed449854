namespace QuaroRio.Application
{
    using UnityEngine;

    /// <summary>
    /// Turns the tower while the pointer is held: in a run, the horizontal movement since the last
    /// frame turns environment.parent about Y by rotateSpeed degrees a pixel, at most maxRotSpeed
    /// degrees a frame. Dragging right turns the front of the tower right (rotation decreases).
    /// </summary>
    public class Control : Entities.Entity
    {
        [Header("Control settings")]
        public float rotateSpeed;
        public float maxRotSpeed;

        protected bool down;
        protected float lastX;

        public virtual void UpdateGame()
        {
            var position = controller.GetMousePosition();

            // The first frame of a press only records where it started.
            if (down && controller.GetMouseState())
            {
                var angle = (lastX - position.x) * rotateSpeed;

                if (angle > maxRotSpeed)
                    angle = maxRotSpeed;
                if (angle < -maxRotSpeed)
                    angle = -maxRotSpeed;

                var parent = controller.environment.parent;
                parent.SetRotationY(parent.GetRotation().y + angle);
            }

            down = controller.GetMouseState();
            lastX = position.x;
        }

        /// <summary>
        /// A new run (not one continued after a revive) starts with the tower unturned: the
        /// generator places the first plate's gap to one side of the ball.
        /// </summary>
        public virtual void OnGame()
        {
            down = false;
            controller.environment.parent.SetRotationY(0);
        }

        public virtual void OnLose() { down = false; }

        public virtual void OnFinish() { }

        public virtual void OnRevive() { }

        public virtual void OnStore() { }

        public virtual void OnRent() { }

        public virtual void OnMore() { }

        public virtual void OnWheel() { }

        public virtual void OnCapture() { }

        public virtual void OnPromotion() { }

        public virtual void UpdateMenu() { }

        public virtual void UpdatePrepare() { }

        public virtual void UpdateFinish() { }

        public virtual void UpdateRevive() { }

        public virtual void UpdateStore() { }

        public virtual void UpdateRent() { }

        public virtual void UpdateMore() { }

        public virtual void UpdateWheel() { }

        public virtual void UpdateCapture() { }

        public virtual void UpdatePromotion() { }
    }
}
