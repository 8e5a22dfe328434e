// Stand-in for Unity's trigger physics: SphereCollider, and OnTriggerEnter sent once when two enabled sphere colliders (one a trigger) come to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public SphereCollider() { Engine.spheres.Add(this); }
    }

    public static partial class Engine
    {
        internal static readonly List<SphereCollider> spheres = new List<SphereCollider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // With the fixed step: a pair newly within reach sends OnTriggerEnter(the other one) to the behaviours of both objects.
        static void Triggers()
        {
            spheres.RemoveAll(c => c.destroyed || c.go.asset);
            var on = spheres.FindAll(c => c.enabled && c.go.activeInHierarchy);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < on.Count; i++)
                for (int j = i + 1; j < on.Count; j++)
                {
                    SphereCollider a = on[i], b = on[j];
                    Vector3 d = World(a.transform) - World(b.transform);
                    if (!a.isTrigger && !b.isTrigger || d.x * d.x + d.y * d.y + d.z * d.z >= (a.radius + b.radius) * (a.radius + b.radius)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            touching = now;
        }

        static void Enter(Collider c, Collider other)
        {
            foreach (var mb in c.go.GetComponents<MonoBehaviour>()) if (mb.awoken && !mb.destroyed) Call(mb, "OnTriggerEnter", other);
        }

        // The world position with each parent's z rotation turning its children (Transform.position leaves rotation out).
        static Vector3 World(Transform t)
        {
            if (t.up is null) return t.localPosition;
            double r = t.up.rotation.eulerAngles.z * Math.PI / 180;
            Vector3 p = t.localPosition;
            return World(t.up) + new Vector3((float)(p.x * Math.Cos(r) - p.y * Math.Sin(r)), (float)(p.x * Math.Sin(r) + p.y * Math.Cos(r)), p.z);
        }
    }
}
