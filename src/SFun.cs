using UnityEngine;

public class SFun
{
    /// <summary>
    /// The descendant of that name at any depth, inactive ones included, or null.
    /// </summary>
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        foreach (Transform child in fromGameObject.transform)
        {
            if (child.gameObject.name == withName)
                return child.gameObject;
            GameObject found = getChildGameObject(child.gameObject, withName);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// "rrggbb" or "rrggbbaa"; without alpha the color is opaque.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        float[] c = { 1, 1, 1, 1 };
        for (int i = 0; i < hex.Length / 2; i++)
            c[i] = System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
        return new Color(c[0], c[1], c[2], c[3]);
    }
}
