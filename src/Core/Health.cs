/*
 * Contracts for objects that take damage of some amount from a 2D position and for objects that
 * can be killed outright.
 */
using UnityEngine;
using Core;
using UnityEngine.Events;

namespace Core
{
    public interface IDamageable
    {
        void GetDamaged(float amount, Vector2 fromWhere);
    }

    public interface IKillable
    {
        void Kill();
    }
}
