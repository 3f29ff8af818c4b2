// Stand-in of the Unity engine (not Unity): a plain box physics. Bodies fall and move by velocity;
// colliders are axis-aligned boxes; overlapping or touching boxes give trigger and collision messages;
// a dynamic body is pushed out of solid colliders, two dynamic bodies are pushed apart, and one
// resting on top slides to rest (friction 0.4 unless the colliders' materials say otherwise); raycasts find the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        /// <summary>
        /// Stored only: the physics step never reads these flags, so nothing is frozen, unlike
        /// Unity, which holds the frozen position axes and rotation.
        /// </summary>
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Force ? force * Time.fixedDeltaTime / mass : force / mass;
        }

        internal bool Dynamic
        {
            get { return !isKinematic && !destroyed; }
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        internal virtual Vector2 BoxSize
        {
            get { return Vector2.one; }
        }

        /// <summary>The box in the world: the transform's scale applies to the size and offset.</summary>
        public Bounds bounds
        {
            // Rotation is ignored and the box stays axis-aligned, whereas Unity's colliders turn
            // with their transform.
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = BoxSize;
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y);
                return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)));
            }
        }

        internal Rigidbody2D attachedBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy && gameObject.InScene; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 BoxSize
        {
            get { return size; }
        }
    }

    /// <summary>A box of its sprite's size unless a size is set.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2? size;

        internal override Vector2 BoxSize
        {
            get
            {
                // Unity's PolygonCollider2D follows the polygon's outline rather than a box.
                Sprite sprite = GetComponent<SpriteRenderer>()?.sprite;
                return size ?? (sprite != null ? sprite.size : Vector2.one);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        /// <summary>Numbers the names as they are first asked.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new number here instead of Unity's -1: the first one gets 8
            // (one entry in the table plus 7), the next 9, and Unity's built-in names other than
            // Default, such as "UI", are numbered this way too rather than by their fixed values.
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = layers[layerName] = layers.Count + 7;
            }
            return layer;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// A float along y here, while Unity's Physics2D.gravity is a settable Vector2.
        /// </summary>
        public const float gravity = -9.81f;
        const float defaultFriction = 0.4f, Touch = 1e-4f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>Colliders on these two layers neither touch nor push each other (the project's collision matrix).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static List<Collider2D> Colliders()
        {
            return Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        static bool Overlap(Bounds a, Bounds b, out Vector2 depth)
        {
            depth = new Vector2(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y));
            return depth.x > -Touch && depth.y > -Touch;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.Scene().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                if (body.Dynamic)
                {
                    body.velocity += new Vector2(0, gravity * body.gravityScale * dt);
                }
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = Colliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
            {
                Rigidbody2D bodyA = a.attachedBody;
                if (bodyA == null)
                {
                    continue;
                }
                foreach (Collider2D b in colliders)
                {
                    Rigidbody2D bodyB = b.attachedBody;
                    if (b == a || bodyB == bodyA || (bodyB != null && b.GetHashCode() < a.GetHashCode()) || ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                        || !Overlap(a.bounds, b.bounds, out Vector2 depth))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (a.isTrigger || b.isTrigger || depth.x <= 0 || depth.y <= 0)
                    {
                        continue;
                    }
                    if (bodyA.Dynamic && bodyB != null && bodyB.Dynamic)
                    {
                        PushApart(bodyA, bodyB, a.bounds, b.bounds, depth);
                    }
                    else if (bodyA.Dynamic)
                    {
                        PushOut(bodyA, a.bounds, b.bounds, depth, dt * Friction(a, b));
                    }
                    else if (bodyB != null && bodyB.Dynamic)
                    {
                        PushOut(bodyB, b.bounds, a.bounds, depth, dt * Friction(a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                Send(a, b, contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                // No Exit message is sent when either collider is disabled, inactive or destroyed,
                // whereas Unity by default (Physics2D.callbacksOnDisable) still sends the exit
                // callbacks then.
                if (a.Live && b.Live)
                {
                    Send(a, b, "Exit2D");
                }
            }
            contacts = touching;
        }

        /// <summary>The two colliders' frictions mixed (the square root of their product), 0.4 for one without a material.</summary>
        static float Friction(Collider2D a, Collider2D b)
        {
            return (float)Math.Sqrt((a.sharedMaterial?.friction ?? defaultFriction) * (b.sharedMaterial?.friction ?? defaultFriction));
        }

        static void PushOut(Rigidbody2D body, Bounds a, Bounds b, Vector2 depth, float frictionDt)
        {
            if (depth.x < depth.y)
            {
                float side = a.center.x < b.center.x ? -1 : 1;
                body.transform.position += new Vector3(side * depth.x, 0);
                body.velocity.x = 0;
            }
            else
            {
                float side = a.center.y < b.center.y ? -1 : 1;
                body.transform.position += new Vector3(0, side * depth.y);
                body.velocity.y = 0;
                if (side > 0)
                {
                    float slow = frictionDt * -gravity * body.gravityScale;
                    body.velocity.x = Math.Abs(body.velocity.x) <= slow ? 0 : body.velocity.x - Math.Sign(body.velocity.x) * slow;
                }
            }
        }

        /// <summary>Each body moves half the smaller overlap away from the other; their velocities toward each other on that axis are zeroed.</summary>
        static void PushApart(Rigidbody2D bodyA, Rigidbody2D bodyB, Bounds a, Bounds b, Vector2 depth)
        {
            if (depth.x < depth.y)
            {
                float side = a.center.x < b.center.x ? -1 : 1;
                bodyA.transform.position += new Vector3(side * depth.x / 2, 0);
                bodyB.transform.position -= new Vector3(side * depth.x / 2, 0);
                bodyA.velocity.x = bodyA.velocity.x * side < 0 ? 0 : bodyA.velocity.x;
                bodyB.velocity.x = bodyB.velocity.x * side > 0 ? 0 : bodyB.velocity.x;
            }
            else
            {
                float side = a.center.y < b.center.y ? -1 : 1;
                bodyA.transform.position += new Vector3(0, side * depth.y / 2);
                bodyB.transform.position -= new Vector3(0, side * depth.y / 2);
                bodyA.velocity.y = bodyA.velocity.y * side < 0 ? 0 : bodyA.velocity.y;
                bodyB.velocity.y = bodyB.velocity.y * side > 0 ? 0 : bodyB.velocity.y;
            }
        }

        static void Send(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b);
                b.gameObject.SendMessage("OnTrigger" + phase, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase, new Collision2D { collider = b });
                b.gameObject.SendMessage("OnCollision" + phase, new Collision2D { collider = a });
            }
        }

        /// <summary>The nearest box on a masked layer along the ray; an origin inside one hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float nearest = float.MaxValue;
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds box = c.bounds;
                float enter = 0, leave = distance;
                if (Slab(origin.x, dir.x, box.min.x, box.max.x, ref enter, ref leave) && Slab(origin.y, dir.y, box.min.y, box.max.y, ref enter, ref leave) && enter < nearest)
                {
                    nearest = enter;
                    best = new RaycastHit2D { collider = c, distance = enter, point = origin + dir * enter };
                }
            }
            return best;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float leave)
        {
            if (Math.Abs(dir) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }
    }
}
