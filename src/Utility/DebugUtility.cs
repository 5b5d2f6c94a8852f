/*
 * Debug helpers. PrintOnScreen spawns a world-space TextMeshPro object tagged DebugObj and applies
 * optional PrintModifiers built by SetFontSize, SetFontColor and SetAlignment. With a positive
 * time, it hides the object from the hierarchy and destroys it after that many real seconds.
 * LogSaveSystemColorful is SaveSystem's logging hook and prints only when
 * SaveSystem.ShouldLogEverySave is on. LogColorful wraps any message in a rich-text color tag.
 */
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

namespace Utility
{
    public static class DebugUtility
    {
        /// <summary>
        /// whatChanged lists which fields of a modifier apply; each factory below sets exactly one
        /// entry.
        /// </summary>
        public class PrintModifier
        {
            public enum WhatChanged{
                Size, Color, Alignment
            }
            public float fontSize;
            public Color fontColor;
            public WhatChanged[] whatChanged;
            public TextAlignmentOptions alignment;
        }
        
        public static PrintModifier SetFontSize(float size)
        {
            PrintModifier mod = new PrintModifier();
            mod.fontSize = size;
            mod.whatChanged = new []{PrintModifier.WhatChanged.Size};
            return mod;
        }

        public static PrintModifier SetFontColor(Color color)
        {
            PrintModifier mod = new PrintModifier();
            mod.fontColor = color;
            mod.whatChanged = new[] {PrintModifier.WhatChanged.Color};
            return mod;
        }

        public static PrintModifier SetAlignment(TextAlignmentOptions alignment)
        {
            PrintModifier mod = new PrintModifier();
            mod.alignment = alignment;
            mod.whatChanged = new[] { PrintModifier.WhatChanged.Alignment };
            return mod;
        }

        public static TMP_Text PrintOnScreen(string text, float time = -1, PrintModifier[] modifiers = null)
        {
            GameObject objToSpawn = new GameObject("debug holder");
            // The DebugObj tag must be defined in the project, or Unity throws when this tag is
            // assigned.
            objToSpawn.tag = "DebugObj";
            TextMeshPro newText = objToSpawn.AddComponent<TextMeshPro>();
            newText.fontSize = 5;
            newText.alignment = TextAlignmentOptions.Center;
            newText.SetText(text);

            // Modifiers apply in order, so a later one overrides an earlier one. For example,
            // SetFontSize(8) followed by SetFontSize(3) ends at size 3.
            if (modifiers != null)
            {
                foreach (PrintModifier modifier in modifiers)
                {
                    if (modifier.whatChanged.Contains(PrintModifier.WhatChanged.Size))
                    {
                        newText.fontSize = modifier.fontSize;
                    }

                    if (modifier.whatChanged.Contains(PrintModifier.WhatChanged.Color))
                    {
                        newText.color = modifier.fontColor;
                    }

                    if (modifier.whatChanged.Contains(PrintModifier.WhatChanged.Alignment))
                    {
                        newText.alignment = modifier.alignment;
                    }
                }
            }


            // The default time of -1, or 0, keeps the text permanently and visible in the
            // hierarchy.
            if (time > 0)
            {
                objToSpawn.hideFlags = HideFlags.HideInHierarchy;
                DestroyObjAfterTime(time, objToSpawn);
            }
            else
            {
                objToSpawn.hideFlags = HideFlags.None;
            }

            return newText;
        }
        
        public static void LogSaveSystemColorful(object value, string key, string color)
        {
            if (!SaveSystem.ShouldLogEverySave) return;
            
            // The key is shown in white and the value in the given color. The value is formatted
            // by ToString, so an array prints its type name, such as System.Int32[].
            Debug.Log($"Saved <color=#ffffff>{key}</color> with the value of <color={color}>{value}</color>");
        }
        
        
        public static void LogColorful(object message, string color)
        {
            Debug.Log($"<color={color}>{message}</color>");
        }
        
        /// <summary>
        /// Task.Delay counts wall-clock seconds, so Time.timeScale has no effect. The continuation
        /// resumes on Unity's main-thread synchronization context, where destroying objects is
        /// allowed.
        /// </summary>
        private static async void DestroyObjAfterTime(float time,GameObject obj)
        {
            await Task.Delay(System.TimeSpan.FromSeconds(time));
            GameObject.DestroyImmediate(obj);
        }
    }
}
