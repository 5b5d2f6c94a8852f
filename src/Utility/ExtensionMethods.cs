/*
 * GameObject, array and Renderer helpers: timed destruction through an added DestroyAfter
 * component, append-by-copy for arrays, and a camera-frustum visibility test.
 */
using Core;
using UnityEngine;

namespace Utility
{
    public static class ExtensionMethods
    {
        public static void DestroyAfterTime(this GameObject go, float time)
        {
            DestroyAfter d = go.AddComponent<DestroyAfter>();
            // AddComponent runs Awake right away but Start only later, so time is set before
            // DestroyAfter.Start reads it.
            d.time = time;
        }

        
        
        
        /// <summary>
        /// Returns a new array one element longer and leaves the original unchanged; the copy costs
        /// O(n) per call. Example: [1,2] plus 3 gives [1,2,3]. A null array throws.
        /// </summary>
        public static T[] AddElementToArray<T>(this T[] array, T element)
        {
            T[] newArray = new T[array.Length + 1];
            int i;
            for (i = 0; i < array.Length; i++)
            {
                newArray[i] = array[i];
            }

            newArray[i] = element;

            return newArray;
        }

        public static void MakeUnique(UnityEngine.Events.UnityAction action, UniqueId uniqueId)
        {
            
        }

        /// <summary>
        /// True when the renderer's bounding box lies inside or crosses the camera's six frustum
        /// planes, even if other objects hide it.
        /// </summary>
        public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
            return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
        }
    }
}
