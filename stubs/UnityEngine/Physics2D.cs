// Stand-in for Unity's engine: 2D queries on the boxes of active objects, answered from their
// positions. A layer mask is a bit mask over GameObject.layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>
        /// The box that the segment meets first from start; a segment that starts inside a box
        /// hits that box.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                box.GetBounds(out Vector2 min, out Vector2 max);
                float enter = 0f;
                float exit = 1f;
                if (Clip(start.x, end.x - start.x, min.x, max.x, ref enter, ref exit)
                    && Clip(start.y, end.y - start.y, min.y, max.y, ref enter, ref exit)
                    && enter < nearest)
                {
                    nearest = enter;
                    hit = new RaycastHit2D(box);
                }
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                box.GetBounds(out Vector2 min, out Vector2 max);
                float dx = point.x - Math.Clamp(point.x, min.x, max.x);
                float dy = point.y - Math.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    hits.Add(box);
                }
            }
            return hits.ToArray();
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                box.GetBounds(out Vector2 min, out Vector2 max);
                if (min.x <= Math.Max(pointA.x, pointB.x) && max.x >= Math.Min(pointA.x, pointB.x)
                    && min.y <= Math.Max(pointA.y, pointB.y) && max.y >= Math.Min(pointA.y, pointB.y))
                {
                    hits.Add(box);
                }
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Narrows the part of the segment, from enter to exit, that lies between min and max on
        /// one axis.
        /// </summary>
        static bool Clip(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0f)
            {
                return origin >= min && origin <= max;
            }
            float near = (min - origin) / direction;
            float far = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return enter <= exit;
        }

        static IEnumerable<BoxCollider2D> Boxes(int layerMask)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                if ((layerMask & (1 << gameObject.layer)) != 0 && gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        // Only BoxCollider2D is tested, whereas Unity's queries also see its other
                        // collider shapes.
                        if (component is BoxCollider2D box && box.enabled)
                        {
                            yield return box;
                        }
                    }
                }
            }
        }
    }
}
