/*
 * A component holding a string ID hidden from the inspector, plus a static dictionary from ID
 * strings to components shared by all instances. ExecuteInEditMode makes its callbacks run in the
 * editor as well.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Perished/Utils/Unique ID")]
public class UniqueId : MonoBehaviour {
    [HideInInspector]
    public string uniqueId;

    static Dictionary<string,UniqueId> allGuids = new Dictionary<string,UniqueId>();

}
