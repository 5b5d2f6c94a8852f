using UnityEngine;
using Core;


public interface IChangeable
{
    /// <summary>
    /// The argument is true when the world switches to the dream and false on the way back to
    /// reality.
    /// </summary>
    void Change(bool dream);
}

public enum Realities
{
    Reality, Unreality
}
