/*
 * Declares a parameterless key-press delegate, a contract for things that react to a hit, and the
 * enemy behaviour states.
 */
using Core;
using UnityEngine;

public delegate void KeyPressedEvent();
public interface IEnemy
{
    void GetHit();
}

public enum EnemyStates
{
    Idle, Notice, Attack, Death
}
