using UnityEngine;
using Core;


public interface IChangeable
{
    /// <summary>
    /// The argument is the new reality state; TestObject treats true as the real world.
    /// </summary>
    void Change(bool reality);
}

public enum Realities
{
    Reality, Unreality
}
