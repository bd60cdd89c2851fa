// Stand-in of 2D Toolkit: a text mesh holding its text and colour (nothing is drawn).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}
