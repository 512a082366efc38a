/*
 * Helpers on GameObjects and GameObject lists that find children by name, remove or destroy list
 * members, and get the centre of their positions.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public static class ExtensionMethods
{
    [CanBeNull]
    public static T GetChildComponentByName<T>(this GameObject gameObject, string componentName) where T : Component
    {
        // Passing true includes inactive objects, and the search covers the object itself and all
        // its descendants.
        foreach (T component in gameObject.GetComponentsInChildren<T>(true))
        {
            if (component.gameObject.name == componentName)
            {
                return component;
            }
        }

        return null;
    }

    [CanBeNull]
    public static GameObject GetChildByName(this GameObject gameObject, string childName)
    {
        // This only looks at direct children, not deeper descendants.
        foreach (Transform child in gameObject.transform)
        {
            if (child.name == childName)
            {
                return child.gameObject;
            }
        }

        return null;
    }
    
    public static void RemoveAll(this List<GameObject> list, List<GameObject> toRemove)
    {
        foreach (GameObject obj in toRemove)
        {
            list.Remove(obj);
        }
    }
    public static void DestroyAll(this List<GameObject> list)
    {
        foreach (GameObject obj in list)
        {
            Object.Destroy(obj);
        }
    }

    public static Vector3 FindCenter(this List<GameObject> list)
    {
        // The box starts at the first position with zero size and grows to hold each point, so the
        // result is the box centre, not the average: x values 0, 0 and 10 give 5. An empty list
        // throws here.
        var bounds = new Bounds(list[0].transform.position, Vector3.zero);
        for (int i = 0; i <= list.Count - 1; i++)
        {
            bounds.Encapsulate(list[i].transform.position);
        }
        return bounds.center;
    }
}
