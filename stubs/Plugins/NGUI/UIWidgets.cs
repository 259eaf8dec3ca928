// Stand-in for the NGUI plug-in: widgets (UIWidget, UISprite, UI2DSprite, UILabel) hold their values; nothing renders.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    private int mWidth = 100;

    [SerializeField]
    private int mHeight = 100;

    [SerializeField]
    private int mDepth;

    [SerializeField]
    private Color mColor = Color.white;

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public void MarkAsChanged()
    {
    }
}

public class UISprite : UIWidget
{
    [SerializeField]
    private string mSpriteName = string.Empty;

    [SerializeField]
    private float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public void MakePixelPerfect()
    {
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

    public int fontSize { get; set; } = 20;
}
