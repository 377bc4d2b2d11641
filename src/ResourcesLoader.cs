/*
 * Clones a resource and gives null if the clone is not a GameObject.
 */
using UnityEngine;

public class ResourcesLoader
{
    public static GameObject CreateObject(string name)
    {
        return Object.Instantiate(Resources.Load(name)) as GameObject;
    }
}
