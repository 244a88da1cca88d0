using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belvovo
{
    /// <summary>
    /// A pool of components. GetObject hands out one that the validator says is not in use, or makes
    /// a new one with the initializer; CallDisablerAll puts every one back by deactivating it.
    /// </summary>
    public class UnityRecycler<T> where T : Component
    {
        private readonly List<T> lcObjects = new List<T>();
        private Func<T> fnInitializer;
        private Func<T, bool> fnIsActive;

        public void SetInitializer(Func<T> initializer) { fnInitializer = initializer; }

        public void SetActiveValidator(Func<T, bool> isActive) { fnIsActive = isActive; }

        public T GetObject()
        {
            for (int i = 0; i < lcObjects.Count; i++)
            {
                if (lcObjects[i] != null && !fnIsActive(lcObjects[i]))
                {
                    lcObjects[i].gameObject.SetActive(true);
                    return lcObjects[i];
                }
            }

            T created = fnInitializer();
            lcObjects.Add(created);
            return created;
        }

        public void CallDisablerAll()
        {
            for (int i = 0; i < lcObjects.Count; i++)
            {
                if (lcObjects[i] != null)
                    lcObjects[i].gameObject.SetActive(false);
            }
        }
    }
}
