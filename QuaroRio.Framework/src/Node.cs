using System;
using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// A scene object that is created (shown and set up) and destroyed (torn down and hidden)
    /// again and again; a pooled one goes back to its Pool when destroyed.
    /// </summary>
    public class Node : Tweener
    {
        public struct NodeStates
        {
            public bool create;
            public bool pool;
        }

        public struct NodePause
        {
            public bool state;
        }

        [NonSerialized] public NodeStates states;
        [NonSerialized] public NodePause pause;
        [NonSerialized] public Pool pool;

        [NonSerialized] private int poolIndex;
        [NonSerialized] private bool started;
        [NonSerialized] private Vector3 pausedVelocity;

        public void SetPoolIndex(int index)
        {
            poolIndex = index;
        }

        /// <summary>
        /// Starts every Node on this object, each once; that is why Button leaves this to a
        /// sibling Node when there is one.
        /// </summary>
        protected virtual void Start()
        {
            foreach (Node node in GetComponents<Node>())
            {
                node.Begin();
            }
        }

        /// <summary>
        /// OnStart always runs before the first OnCreate, even when the node is created before
        /// the engine has started it (a pool hands out a fresh clone in the same frame).
        /// </summary>
        private void Begin()
        {
            if (started == false)
            {
                started = true;
                OnStart();
            }
        }

        /// <summary>
        /// The flag is accepted as callers pass it; creating is the same either way. A node that
        /// is already created is only activated: OnCreate runs once per creation, so a caller that
        /// wants a node set up again destroys it first (Revive, DisplayMissions, the run restarts),
        /// and the ball continued after a revive keeps its place.
        /// </summary>
        public virtual Node Create(bool reset = false)
        {
            gameObject.SetActive(true);
            if (states.create)
            {
                return this;
            }
            Begin();
            states.create = true;
            OnCreate();
            return this;
        }

        /// <summary>
        /// Does nothing on a node that is not created, so a pooled node destroyed twice returns
        /// to its pool once.
        /// </summary>
        public virtual void Destroy(bool reset = false)
        {
            if (states.create == false)
            {
                return;
            }
            states.create = false;
            OnDestroy();
            gameObject.SetActive(false);
            if (states.pool && pool)
            {
                pool.Destroy(poolIndex);
            }
        }

        /// <summary>
        /// A node with a Rigidbody (the ball) is held still while paused and goes on with its
        /// velocity on resume.
        /// </summary>
        public virtual void Pause()
        {
            var body = GetComponent<Rigidbody>();
            if (pause.state == false && body != null)
            {
                pausedVelocity = body.velocity;
                body.isKinematic = true;
            }
            pause.state = true;
            PauseTweens();
        }

        public virtual void Resume()
        {
            var body = GetComponent<Rigidbody>();
            if (pause.state && body != null)
            {
                body.isKinematic = false;
                body.velocity = pausedVelocity;
            }
            pause.state = false;
            ResumeTweens();
        }

        public void SetGravity(bool gravity)
        {
            GetComponents().rigidBody.useGravity = gravity;
        }

        public void ResetVelocity()
        {
            GetComponents().rigidBody.velocity = Vector3.zero;
        }

        protected virtual void OnStart() { }
        protected virtual void OnCreate() { }
        protected virtual void OnDestroy() { }

        protected virtual void Update() { }
        protected virtual void LateUpdate() { }
        protected virtual void FixedUpdate() { }
        protected virtual void OnBecameVisible() { }
        protected virtual void OnBecameInvisible() { }
    }
}
