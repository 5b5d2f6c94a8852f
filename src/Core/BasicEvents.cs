/*
 * Delegate types for callbacks that carry nothing or a single bool, int or float.
 */
using UnityEngine;

namespace Core
{
    public delegate void SimpleEvent();
    public delegate void BoolEvent(bool b);
    public delegate void IntEvent(int i);
    public delegate void FloatEvent(float f);
}
