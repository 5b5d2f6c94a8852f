/*
 * Searches the active scene's root objects for components of a type T, which may be an interface.
 * It also builds 1x1 textures from a color. Objects in other loaded scenes, including the
 * DontDestroyOnLoad scene, are not searched.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Utility
{
    public static class Utils
    {
        public static void PlayClip(AudioClip clip, int startSample = 0, bool loop = false)
        {
        }

        public static void StopAllClips()
        {
        }
        
        /// <summary>
        /// Results are lazy and are evaluated only when enumerated. A T on a root object itself is
        /// included along with T on its descendants.
        /// </summary>
        public static IEnumerable<T> FindInterfacesOfType<T>(bool includeInactive = true) { 
            return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(go => go.GetComponentsInChildren<T>(includeInactive)); 
        }

        /// <summary>
        /// Checks only each root's own components, not its children, and returns the first root
        /// carrying a T, or null.
        /// </summary>
        public static GameObject FindObjectWithInterface<T>(bool includeInactive)
        {
            var rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
            foreach (var obj in rootObjects)
            {
                if (obj.GetComponent<T>() != null)
                {
                    return obj;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the root objects whose own components or active descendants include a T. It does
        /// not return the objects that hold the T.
        /// </summary>
        public static List<GameObject> FindObjectsWithInterface<T>(bool includeInactive = true)
        {
            var rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
            List<GameObject> objectsWithInterface = new List<GameObject>();
            foreach (GameObject obj in rootObjects)
            {
                if (obj.GetComponentInChildren<T>() != null)
                {
                    objectsWithInterface.Add(obj);
                }
            }

            return objectsWithInterface;
        }

        public static Texture2D ColorToTexture2D(Color color)
        {
            Texture2D tex = new Texture2D(1,1);
            tex.SetPixels(new[]
            {
                color
            });
            // Apply uploads the pixel change to the GPU; without it, the texture would not show
            // the color.
            tex.Apply();
            return tex;
        }
        
        public static Texture2D ColorToTexture2D(string color)
        {
            Texture2D tex = new Texture2D(1,1);
            Color c = new Color();
            // Accepts HTML-style strings such as "#ff0000" or a color name like "red".
            ColorUtility.TryParseHtmlString(color, out c);
            tex.SetPixels(new[]
            {
                c
            });
            tex.Apply();
            return tex;
        }
    }
}
