// Plain stand-in for EZ GUI (a Unity user-interface library): sprites and text keep their colour,
// text and pixel rectangle; nothing is drawn.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    public Color color = Color.white;

    public void SetColor(Color c) { color = c; }

    public void SetColor(float alpha) { color.a = alpha; }
}

public class Sprite : SpriteRoot
{
    [SerializeField] Rect pixelRect;

    public void SetUVsFromPixelCoords(Rect pxCoords) { pixelRect = pxCoords; }

    public void SetLowerLeftPixel(int x, int y)
    {
        pixelRect.x = x;
        pixelRect.y = y;
    }

    public void SetPixelDimensions(int width, int height)
    {
        pixelRect.width = width;
        pixelRect.height = height;
    }

    public void UpdateUVs() { }
}

public class SpriteText : SpriteRoot
{
    public string text = string.Empty;

    public string Text { get { return text; } set { text = value; } }
}
