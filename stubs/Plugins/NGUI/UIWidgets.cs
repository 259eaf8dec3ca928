// Stand-in for the NGUI plug-in: widgets (UIWidget, UISprite, UI2DSprite, UILabel) hold their values; nothing renders.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>Asks for a redraw; the stand-in draws nothing.</summary>
    public void MarkAsChanged()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;

    [SerializeField]
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UI2DSprite : UIWidget
{
}

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = string.Empty;

    public virtual string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
