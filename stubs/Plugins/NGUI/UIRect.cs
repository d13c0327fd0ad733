// Stand-in for NGUI's UIRect (NGUI package): the base of widgets and panels; keeps its alpha and its four anchors. No layout is computed from the anchors.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    // Anchors all four sides to the object's edges (left/bottom at 0, right/top at 1), with no offset yet.
    public void SetAnchor(GameObject go)
    {
        Transform target = go != null ? go.transform : null;
        leftAnchor = new AnchorPoint(0f) { target = target };
        rightAnchor = new AnchorPoint(1f) { target = target };
        bottomAnchor = new AnchorPoint(0f) { target = target };
        topAnchor = new AnchorPoint(1f) { target = target };
    }
}
