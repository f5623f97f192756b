/*
 * Creates a short-lived marker object that carries a text beside a drawn object. It logs the text,
 * and Unity destroys the object 1.5 seconds later.
 */
using UnityEngine;

/// <summary>A short text shown for a moment beside an object (pickups, discoveries).</summary>
public class FloatingText : MonoBehaviour
{
    const float k_lifetime = 1.5f;

    public string Text;

    public static FloatingText CreateInfoText(string text, InfoTextColorID color, DrawnObject obj, TextAppearLocationID location = TextAppearLocationID.Above)
    {
        GameObject textObject = new GameObject("FloatingText");
        // Right offsets the text 0.75 along x; any other location, Above included, offsets it 0.75
        // up y.
        textObject.transform.position = obj.transform.position + (location == TextAppearLocationID.Right ? new Vector3(0.75f, 0f, 0f) : new Vector3(0f, 0.75f, 0f));
        FloatingText floatingText = textObject.AddComponent<FloatingText>();
        floatingText.Text = text;
        Destroy(textObject, k_lifetime);
        Debug.Log("[FloatingText] " + text);
        return floatingText;
    }
}
