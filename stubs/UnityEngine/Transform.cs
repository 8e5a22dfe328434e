// Stand-in for Unity's Transform: the parent/child tree and plain position, rotation and scale (world = parent's world + local).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> kids = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => up is null ? lp : up.position + lp; set => lp = up is null ? value : value - up.position; }
        public Quaternion rotation
        {
            get => up is null ? lr : up.rotation * lr;
            // This subtracts the parent's Euler angles to get the local rotation; Unity multiplies
            // by the inverse of the parent's rotation.
            set => lr = up is null ? value : Quaternion.Euler(value.eulerAngles - up.rotation.eulerAngles);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        internal void CopyLocal(Transform t) { lp = t.lp; ls = t.ls; lr = t.lr; }

        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 v) => lp = lp + v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public Transform parent { get => up; set => SetParent(value, true); }
        public Transform root => up is null ? this : up.root;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, up)) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            up?.kids.Remove(this);
            up = p;
            p?.kids.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (was != gameObject.activeInHierarchy) Engine.Switch(gameObject, !was);
        }
        public bool IsChildOf(Transform p) { for (var t = this; !(t is null); t = t.up) if (ReferenceEquals(t, p)) return true; return false; }

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        // Direct children, inactive ones too; "a/b" walks down.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/')) if ((t = t.kids.Find(k => k.name == part)) is null) return null;
            return t;
        }
        public int GetSiblingIndex() => up is null ? 0 : up.kids.IndexOf(this);
        public void SetSiblingIndex(int i)
        {
            if (up is null) return;
            up.kids.Remove(this);
            up.kids.Insert(Math.Clamp(i, 0, up.kids.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }
}
