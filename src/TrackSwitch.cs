using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class TrackSwitch : MonoBehaviour
{
    [HideInInspector] public string[] trackNames = new string[]
        {"main", "mystery", "ambience", "credits", "animosity", "action"};
    [Dropdown("trackNames")]
    public string trackName;

    public bool destroyAfterChange;

    private void Awake()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
    

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SwitchTrack();
        }
    }

    public void SwitchTrack()
    {
        AudioManager.current.ChangeTrack(trackName);
        if (destroyAfterChange)
        {
            Destroy(gameObject);
        }
    }
}

#region Editor
#if UNITY_EDITOR

[CustomEditor(typeof(TrackSwitch))]
public class TrackSwitchEditor : Editor
{
    TrackSwitch track;


    public static object GetParent(SerializedProperty prop)
    {
        var path = prop.propertyPath.Replace(".Array.data[", "[");
        object obj = prop.serializedObject.targetObject;
        var elements = path.Split('.');
        foreach (var element in elements.Take(elements.Length - 1))
        {
            if (element.Contains("["))
            {
                var elementName = element.Substring(0, element.IndexOf("["));
                var index = System.Convert.ToInt32(element.Substring(element.IndexOf("[")).Replace("[", "").Replace("]", ""));
                obj = GetValue(obj, elementName, index);
            }
            else
            {
                obj = GetValue(obj, element);
            }
        }
        return obj;
    }

    public static object GetValue(object source, string name)
    {
        if (source == null)
            return null;
        var type = source.GetType();
        var f = type.GetField(name);
        if (f == null)
        {
            var p = type.GetProperty(name);
            if (p == null)
                return null;
            return p.GetValue(source, null);
        }
        return f.GetValue(source);
    }

    public static object GetValue(object source, string name, int index)
    {
        var enumerable = GetValue(source, name) as System.Collections.IEnumerable;
        var enm = enumerable.GetEnumerator();
        while (index-- >= 0)
            enm.MoveNext();
        return enm.Current;
    }
}
#endif
#endregion
