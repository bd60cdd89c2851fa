/*
 * Pairs a lookup name with the object instantiated when it plays.
 */
using UnityEngine;

public class Soundres
{
    public string name;
    public Object res;

    public Soundres()
    {

    }
}
