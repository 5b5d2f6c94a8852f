/*
 * Thin wrapper over PlayerPrefs that stores ints, floats, strings, bools, Vector3s and arrays
 * under string keys. Each Set method except the raw array elements logs through DebugUtility,
 * which prints only when ShouldLogEverySave is on. Composite values are split over several keys: a
 * Vector3 under key@x, key@y and key@z, and an array under key@mylength plus key@0, key@1 and so
 * on. Writes stay pending until Save is called or Unity flushes PlayerPrefs on quit.
 */
using UnityEngine;
using UnityEngine.Events;
using Utility;

public static class SaveSystem
{
    public static bool ShouldLogEverySave;
    
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        DebugUtility.LogSaveSystemColorful(value, key, "#82e2ff");
    }
    
    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        DebugUtility.LogSaveSystemColorful(value, key, "#8286ff");
        
    }
    
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        DebugUtility.LogSaveSystemColorful(value, key, "#ff8282");
    }
    
    public static void Save()
    {
        PlayerPrefs.Save();
    }
    
    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
    
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    
    /// <summary>
    /// A missing key returns 0, which cannot be told apart from a stored 0.
    /// </summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key,0);
    }
    
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key,0);
    }
    
    public static string GetString(string key)
    {
        // A missing key returns an empty string.
        return PlayerPrefs.GetString(key);
    }
    
    public static void SetVector3(string key, Vector3 value)
    {
        PlayerPrefs.SetFloat(key + "@x", value.x);
        PlayerPrefs.SetFloat(key + "@y", value.y);
        PlayerPrefs.SetFloat(key + "@z", value.z);
        DebugUtility.LogSaveSystemColorful(value, key, "#82e2ff");
    }

    /// <summary>
    /// Reads a value by its type. string is tested first through typeof because default(string) is
    /// null, and null matches no type pattern. For value types, the boxed default matches the int,
    /// float, Vector3 or bool case. Any other T falls through to the final cast, which gives null
    /// for reference types and throws when unboxing null to a value type such as double.
    /// </summary>
    public static T GetAny<T>(string key)
    {
        if (typeof(T) == typeof(string))
        {
            return (T) (object) SaveSystem.GetString(key);
        }

        T t = default(T);
        switch (t)
        {
            case string:
                return (T) (object) SaveSystem.GetString(key);
            case int:
                return (T) (object) SaveSystem.GetInt(key);
            case float:
                return (T) (object) SaveSystem.GetFloat(key);
            case Vector3:
                return (T)(object) SaveSystem.GetVector3(key);
            case bool:
                return (T) (object) GetBool(key);
        }

        return (T)(object)null;
    }
    
    static void Update()
    {
        
    }
    
    /// <summary>
    /// Missing components read as 0, so an unsaved key yields Vector3.zero.
    /// </summary>
    public static Vector3 GetVector3(string key)
    {
        Vector3 t;
        t.x = PlayerPrefs.GetFloat(key + "@x");
        t.y = PlayerPrefs.GetFloat(key + "@y");
        t.z = PlayerPrefs.GetFloat(key + "@z");
        return t;
    }

    /// <summary>
    /// A bool is stored as the int 1 or 0. GetBool treats any nonzero int as true, and a missing
    /// key as false.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
        
        DebugUtility.LogSaveSystemColorful(value, key, "#82ff8f");
    }

    public static bool GetBool(string key)
    {
        if (PlayerPrefs.GetInt(key) == 0)
        {
            return false;
        }
        return true;
    }
    
   
    /// <summary>
    /// Stores the length first, then each element under key@index. Vector3 elements nest to
    /// key@index@x and so on. Example: int[]{4,7} under "s" writes s@mylength=2, s@0=4 and s@1=7.
    /// For an unsupported element type, the length is still stored and a warning is logged once per
    /// element. A null array throws at value.Length.
    /// </summary>
    public static void SetArray<T>(string key, T[] value)
    {
        PlayerPrefs.SetInt(key + "@mylength", value.Length);
        DebugUtility.LogSaveSystemColorful(value, key, "#e682ff");
        for (int i = 0; i < value.Length; i++)
        {
            // The switch matches on the array's runtime type, so T picks the branch; the check
            // repeats on every iteration.
            switch (value)
            {
                case string[] _array:
                    PlayerPrefs.SetString($"{key}@{i}", _array[i]);
                    break;
                case int[] _array:
                    PlayerPrefs.SetInt($"{key}@{i}", _array[i]);
                    break;
                case float[] _array:
                    PlayerPrefs.SetFloat($"{key}@{i}", _array[i]);
                    break;
                case Vector3[] _array:
                    SaveSystem.SetVector3($"{key}@{i}", _array[i]);
                    break;
                default:
                    Debug.LogWarning("There is no such array type that is saveable");
                    break;
            }
        }
    }
    
    
    public static T[] GetArray<T>(string key)
    {
        // A missing length key gives 0, so the result is an empty array rather than null.
        T[] saveArr = new T[PlayerPrefs.GetInt(key + "@mylength")];
        for (int i = 0; i < saveArr.Length; i++)
        {
            switch (saveArr)
            {
                case string[] _arr:
                    _arr[i] = PlayerPrefs.GetString($"{key}@{i}");
                    break;
                case int[] _arr:
                    _arr[i] = PlayerPrefs.GetInt($"{key}@{i}");
                    break;
                case float[] _arr:
                    _arr[i] = PlayerPrefs.GetFloat($"{key}@{i}");
                    break;
                case Vector3[] _arr:
                    _arr[i] = GetVector3($"{key}@{i}");
                    break;
                default:
                    // For an unsupported type, the returned array keeps default values and one
                    // warning is logged per element.
                    Debug.LogWarning("There is no such array save type for " + saveArr.GetType());
                    break;
            }
        }
        return saveArr;
    }
    
}
