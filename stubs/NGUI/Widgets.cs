// Stand-in for NGUI's widgets: UIWidget, UIBasicSprite, UISprite, UILabel and UISlider.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        // Here the value is only stored, while NGUI also marks the widget to be redrawn.
        set { color.a = value; }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally }

    public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    // Clamped to 0..1; a change runs onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}
