// Stand-in for the game engine's 2D physics, navigation, grid and camera (UnityEngine, .AI,
// .Tilemaps, NavMeshPlus): not the engine, a plain replacement. Shapes are circles, paths
// straight lines. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float Radius => 0;
        internal Vector2 Center => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public Vector2 position => transform.position;
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask = ~(1 << 2)) => Engine.Live()
            .Where(g => ((1 << g.layer) & layerMask) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~(1 << 2)) =>
            Colliders(layerMask).Where(c => Vector2.Distance(point, c.Center) <= radius + c.Radius).ToArray();

        /// <summary>Moves the bodies, then sends trigger enter, stay and exit messages.</summary>
        internal static void Step()
        {
            // Bodies only drift by their velocity here, with no gravity or collision response,
            // both of which Unity's Rigidbody2D applies.
            foreach (var body in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            var all = Colliders(~0);
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Trigger pairs here need no Rigidbody2D, and solid colliders pass through each other
            // with no collision messages; Unity sends trigger messages only when one of the pair
            // has a Rigidbody2D, and it makes solid colliders collide.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject
                        && Vector2.Distance(all[i].Center, all[j].Center) < all[i].Radius + all[j].Radius)
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now.ToList())
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList()) Send(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            if (!a.gameObject.destroyed) Engine.SendAll(a.gameObject, message, b);
            if (!b.gameObject.destroyed) Engine.SendAll(b.gameObject, message, a);
        }
    }

    public class GridLayout : Behaviour
    {
        public enum CellLayout { Rectangle, Isometric }
    }

    /// <summary>Cells relative to the grid's position; isometric cells are diamonds.</summary>
    public class Grid : GridLayout
    {
        public Vector3 cellSize = new Vector3(1, 1, 0);
        public CellLayout cellLayout;

        public Vector3Int WorldToCell(Vector3 world)
        {
            var p = world - transform.position;
            float u = p.x / cellSize.x, v = p.y / cellSize.y;
            if (cellLayout == CellLayout.Isometric) (u, v) = (u + v, v - u);
            return new Vector3Int((int)Math.Floor(u), (int)Math.Floor(v), 0);
        }

        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.position + (cellLayout == CellLayout.Isometric
            ? new Vector3((cell.x - cell.y) * cellSize.x / 2, (cell.x + cell.y + 1) * cellSize.y / 2, 0)
            : new Vector3((cell.x + 0.5f) * cellSize.x, (cell.y + 0.5f) * cellSize.y, 0));
    }

    /// <summary>A 1280x720 screen that shows 10 units of height centred on the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera")
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x - 640) / 72, (position.y - 360) / 72, position.z);
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true, updateUpAxis = true;
        Vector3? destination;

        /// <summary>
        /// Always returns true and never consults a NavMeshSurface; Unity returns false when the
        /// destination can't be set on the navmesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step()
        {
            if (destination == null) return;
            var gap = (Vector2)(destination.Value - transform.position);
            float step = speed * Time.deltaTime;
            transform.position += gap.magnitude <= step ? (Vector3)gap : (Vector3)(gap.normalized * step);
        }
    }

    public class NavMeshData : Object { }
}

namespace NavMeshPlus.Components
{
    /// <summary>Paths are straight, so a rebuild only counts itself.</summary>
    public class NavMeshSurface : UnityEngine.Behaviour
    {
        public UnityEngine.AI.NavMeshData navMeshData;
        public int rebuilds;
        public void UpdateNavMesh(UnityEngine.AI.NavMeshData data) => rebuilds++;
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }
}
