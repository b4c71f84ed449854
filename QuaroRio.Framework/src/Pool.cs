/*
 * Keeps a reusable set of Node clones made from one prefab, with the active ones packed at the
 * front of the elements list. The parameters object tracks how many slots exist (capacity), how
 * many are active (count) and the last active slot (index). Create moves index forward, clones a
 * new element only when index reaches capacity, and activates the node in that slot. Destroy swaps
 * a released node with the last active one, so the active range stays contiguous. Each node stores
 * its slot through SetPoolIndex and keeps a reference back to this pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio
{
    public class Pool : MonoBehaviour
    {
        //reference
        [Header("Pool references")]
        [SerializeField] protected GameObject reference;

        //methods
        public Node Create()
        {
            // From an empty pool, index goes from -1 to 0 and count goes to 1.
            parameters.index++;
            parameters.count++;

            // A clone is added only when every existing slot is already in use: with capacity 0
            // and index 0, one node is created and capacity becomes 1.
            if (parameters.index >= parameters.capacity)
            {
                CreateElement();
            }

            return Element().Create(true);
        }
        public void Destroy(int index)
        {
            if (parameters.index >= 0)
            {
                // With index 2, Destroy(0) swaps slots 0 and 2. The last active node moves to slot
                // 0, and the released node ends up just past the new index of 1.
                Swap(index, parameters.index);

                // Both moved nodes get their new slots, so later Destroy calls receive the right
                // index.
                elements[index].SetPoolIndex(index);
                elements[parameters.index].SetPoolIndex(parameters.index);

                parameters.count--;
                parameters.index--;
            }
        }
        public void CreateElement()
        {
            Node node = Instantiate(reference).GetComponent<Node>();

            elements.Add(node);

            node.SetPoolIndex(parameters.capacity);
            node.states.pool = true;
            node.pool = this;

            parameters.capacity++;
        }
        public void DestroyElement()
        {

        }
        //methods
        public Node Element()
        {
            return Element(parameters.index);
        }
        public Node Element(int index)
        {
            return elements[index];
        }
        public int Count()
        {
            return parameters.count;
        }
        public List<Node> GetElements()
        {
            return elements;
        }
        public GameObject GetReference()
        {
            return reference;
        }
        public void Clear()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].states.create)
                {
                    // The pool flag is lowered only for the Destroy call and then set again, so
                    // the node stays marked as pooled.
                    elements[i].states.pool = false;
                    elements[i].Destroy(true);
                    elements[i].states.pool = true;

                    parameters.index--;
                }
            }

            parameters.count = 0;
        }
        //private methods
        protected void Swap(int index1, int index2)
        {
            Node temp = elements[index1];
            elements[index1] = elements[index2];
            elements[index2] = temp;
        }
        //structs
        protected class Parameters
        {
            public Parameters() { }

            public int count = 0;
            public int capacity = 0;
            public int index = -1;
        }
        //variables
        protected Parameters parameters = new Parameters();
        protected List<Node> elements = new List<Node>();

        public virtual void Pause()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].states.create)
                {
                    elements[i].Pause();
                }
            }
        }

        public virtual void Resume()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].states.create)
                {
                    elements[i].Resume();
                }
            }
        }
    }
}
