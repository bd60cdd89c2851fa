// Stand-in of 2D Toolkit: a sprite holding the sprite name, colour and bounds that are set (nothing is drawn).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;
    public Bounds bounds;

    public void SetSprite(string _name) { spriteName = _name; }
    public Bounds GetBounds() { return bounds; }
}
