// Stand-in for Unity's engine: 2D colliders, which only the Physics2D queries look at.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// A box centred on its object's world position plus offset, its size times the world scale.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; set; }

        internal void GetBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 centre = transform.position;
            Vector3 scale = transform.lossyScale;
            float halfWidth = Math.Abs(size.x * scale.x) / 2f;
            float halfHeight = Math.Abs(size.y * scale.y) / 2f;
            min = new Vector2(centre.x + offset.x - halfWidth, centre.y + offset.y - halfHeight);
            max = new Vector2(centre.x + offset.x + halfWidth, centre.y + offset.y + halfHeight);
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public Transform transform => collider is null ? null : collider.transform;
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// No gravity and no simulation: MovePosition moves the object there at once.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool freezeRotation { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }
}
