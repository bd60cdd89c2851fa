using UnityEngine;

//数值配置
public class ConfigStamp : MonoBehaviour
{
}
