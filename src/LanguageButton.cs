/*
 * Tags a child object with the language its label is shown for.
 */
using UnityEngine;

//语言功能组件
public class LanguageButton : MonoBehaviour
{
    public eLanguageStr mLageuage;
}
