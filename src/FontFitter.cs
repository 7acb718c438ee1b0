/*
 * Sets the Text font size to the RectTransform's height in whole units, retrying every frame until
 * layout reports a positive height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontFitter : MonoBehaviour
{
    int height;

    // Update is called once per frame
    void Update()
    {
        // Once a positive height has been read, height stays non-zero and later resizes are
        // ignored until SetSize is called.
        if (height == 0)
        {
            height = (int)(GetComponent<RectTransform>().rect.height);
            if(height>0)
            {
                GetComponent<Text>().fontSize = height;
            }
        }        
    }

    public void SetSize()
    {
        height = (int)(GetComponent<RectTransform>().rect.height);
        if (height > 0)
        {
            GetComponent<Text>().fontSize = height;
        }
    }
}
