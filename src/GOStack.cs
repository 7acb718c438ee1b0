/*
 * Pools clones of a template GameObject. The constructor pre-creates size inactive clones, placed
 * under parent when one is given. Get hands out the first inactive clone, or grows the pool by
 * one. Reset deactivates every clone. An object counts as taken only while it is active, so
 * callers must activate what they receive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GOStack {
    GameObject parent;
    GameObject template;
    List<GameObject> objects = new List<GameObject>();

    public GOStack(GameObject parent, GameObject template, int size = 20)
    {
        this.parent = parent;
        this.template = template;

        for (int i = 0; i < size; i++)
        {
            objects.Add(GameObject.Instantiate(template));
            objects[i].SetActive(false);

            if(parent!=null)
            objects[i].transform.SetParent(parent.transform);
        }
    }

    public void Reset()
    {
        for (int j = 0; j < objects.Count; j++)
        {
            objects[j].SetActive(false);
        }
    }

    /// <summary>
    /// Get does not activate the object, so two calls before activation return the same clone.
    /// </summary>
    public GameObject Get()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i].activeSelf)
            {
                return objects[i];
            }

        }
        objects.Add(GameObject.Instantiate(template));

        if (parent != null)
            objects[objects.Count - 1].transform.SetParent(parent.transform);

        return objects[objects.Count-1];
    }
}
