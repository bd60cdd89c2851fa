/*
 * Component storing an image kept on its own in an asset bundle, as a byte array with recorded
 * width, height and name, plus a texture reference.
 */
using UnityEngine;

namespace CorrelateLib { }

//资源包里单独存放的图片
public class AloneImageHolder : MonoBehaviour
{
    public bool SaveToBytes;
    public int Desc_ImageWidth;
    public int Desc_ImageHeight;
    public string Desc_ImageName;
    public byte[] ImageData;
    public Texture2D Texture;
}
