using UnityEngine;

/// <summary>
/// Lays the guns in "Content" side by side, one view width apart, and scrolls to one of them.
/// </summary>
public class HorizontalScrollSnap_Guns : MonoBehaviour
{
    public void SetGun(int gun)
    {
        float width = GetComponent<RectTransform>().rect.width;
        Transform content = SFun.getChildGameObject(gameObject, "Content").transform;
        for (int i = 0; i < content.childCount; i++)
            content.GetChild(i).localPosition = new Vector3(i * width, 0, 0);
        content.localPosition = new Vector3(-(gun - 1) * width, content.localPosition.y, 0);
    }
}
