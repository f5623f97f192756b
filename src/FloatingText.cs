using UnityEngine;

/// <summary>
/// A short text that floats up from an object and fades (pickups, discoveries).
/// </summary>
public class FloatingText : MonoBehaviour
{
    const float k_lifetime = 1.5f;
    const float k_riseSpeed = 1f;

    public string Text;
    public InfoTextColorID Color;

    public static FloatingText CreateInfoText(string text, InfoTextColorID color, DrawnObject obj, TextAppearLocationID location = TextAppearLocationID.Above)
    {
        GameObject textObject = new GameObject("FloatingText");
        Vector3 offset = location == TextAppearLocationID.Right ? new Vector3(0.75f, 0f, 0f) : new Vector3(0f, 0.75f, 0f);
        textObject.transform.position = obj.transform.position + offset;
        FloatingText floatingText = textObject.AddComponent<FloatingText>();
        floatingText.Text = text;
        floatingText.Color = color;
        Destroy(textObject, k_lifetime);
        Debug.Log("[FloatingText] " + text);
        return floatingText;
    }

    void Update()
    {
        transform.position += new Vector3(0f, k_riseSpeed * Time.deltaTime, 0f);
    }
}
