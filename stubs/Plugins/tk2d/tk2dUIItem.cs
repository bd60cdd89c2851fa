// Stand-in of 2D Toolkit: a UI item raising OnDown/OnUp/OnClick when the input presses and releases over its collider.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public bool mPlaySound = true;

    static readonly List<tk2dUIItem> sItems = new List<tk2dUIItem>();
    static int sLastFrame = -1;
    static bool sWasPressed;
    static tk2dUIItem sPressedItem;

    void Awake() { sItems.Add(this); }
    void OnDestroy() { sItems.Remove(this); }

    public void SimulateClick()
    {
        if (OnDown != null) OnDown();
        if (OnUp != null) OnUp();
        if (OnClick != null) OnClick();
    }

    // the first item updated in a frame reads the input for all items
    void Update()
    {
        if (sLastFrame == Time.frameCount) return;
        sLastFrame = Time.frameCount;

        bool pressed;
        Vector3 screen;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            pressed = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
            screen = touch.position;
        }
        else
        {
            pressed = Input.GetMouseButton(0);
            screen = Input.mousePosition;
        }
        if (pressed == sWasPressed) return;
        sWasPressed = pressed;

        tk2dUIItem hit = HitItem(screen);
        if (pressed)
        {
            sPressedItem = hit;
            if (hit != null && hit.OnDown != null) hit.OnDown();
        }
        else
        {
            tk2dUIItem down = sPressedItem;
            sPressedItem = null;
            if (down == null) return;
            if (down.OnUp != null) down.OnUp();
            if (hit == down && down.OnClick != null) down.OnClick();
        }
    }

    // the nearest active item whose collider holds the point, seen through the camera above it (else Camera.main, else plain x/y)
    static tk2dUIItem HitItem(Vector3 _screen)
    {
        tk2dUIItem best = null;
        float bestZ = float.MaxValue;
        foreach (tk2dUIItem item in sItems.ToArray())
        {
            if (item == null || !item.enabled || !item.gameObject.activeInHierarchy) continue;
            Bounds bounds;
            Collider col = item.GetComponent<Collider>();
            Collider2D col2D = item.GetComponent<Collider2D>();
            if (col != null && col.enabled) bounds = col.bounds;
            else if (col2D != null && col2D.enabled) bounds = col2D.bounds;
            else continue;
            tk2dCamera tkCam = item.GetComponentInParent<tk2dCamera>();
            Camera cam = tkCam != null ? tkCam.ScreenCamera : item.GetComponentInParent<Camera>();
            if (cam == null) cam = Camera.main;
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(_screen) : _screen;
            if (world.x < bounds.min.x || world.x > bounds.max.x || world.y < bounds.min.y || world.y > bounds.max.y) continue;
            if (bounds.center.z < bestZ) { best = item; bestZ = bounds.center.z; }
        }
        return best;
    }
}
