/*
 * Moves its object every frame by speed units per second. Translate defaults to the object's local
 * space.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class ConstantMove : MonoBehaviour
    {
        public Vector2 speed;

        void Update()
        {
            transform.Translate(speed * Time.deltaTime);
        }
    }
}
