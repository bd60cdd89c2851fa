using UnityEngine;

//材质表
public class MatrialMapStamp : MonoBehaviour
{
}
