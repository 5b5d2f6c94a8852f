/*
 * Destroys its GameObject time seconds after Start, measured on Unity's scaled game clock.
 * ExtensionMethods.DestroyAfterTime adds it at runtime.
 */
using UnityEngine;

namespace Utility
{
    public class DestroyAfter : BetterMonoBehaviour
    {
        public float time;

        void Start()
        {
            if(this != null)
            {
                Destroy(gameObject, time);
            }
        }
    }
}
