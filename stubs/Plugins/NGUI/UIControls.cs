// Stand-in for the NGUI plug-in: controls and layout (UIButton, UIPanel, UIScrollView, UIGrid, UISlider, UIInput).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.gray;

    [SerializeField]
    private bool mIsEnabled = true;

    public virtual bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    /// <summary>Stand-in only: a tap on the button. Sends OnClick to the button's object, as the UI
    /// camera does, so the button runs its onClick list (when enabled) and other receivers run too.</summary>
    public void Click()
    {
        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public int sortingOrder;
    public int startingRenderQueue = 3000;

    [SerializeField]
    private int mDepth;

    [SerializeField]
    private float mAlpha = 1f;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public void Refresh()
    {
    }
}

public class UIScrollView : MonoBehaviour
{
    public void UpdateBounds()
    {
    }

    public void DisableSpring()
    {
    }

    public void ResetPosition()
    {
    }

    public void UpdatePosition()
    {
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Vertical;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;

    /// <summary>Lays out the active children in order, top-down (-i * cellHeight), or left to right when
    /// the arrangement is Horizontal.</summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (hideInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 position = child.localPosition;
            if (arrangement == Arrangement.Horizontal)
            {
                child.localPosition = new Vector3(index * cellWidth, 0f, position.z);
            }
            else
            {
                child.localPosition = new Vector3(0f, -index * cellHeight, position.z);
            }
            index++;
        }
        repositionNow = false;
    }

    private void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped != mValue)
            {
                mValue = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }

    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public int characterLimit;

    [SerializeField]
    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? string.Empty;
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            if (text != mValue)
            {
                mValue = text;
                EventDelegate.Execute(onChange);
            }
        }
    }

    /// <summary>Stand-in only: the keyboard's submit key; runs onSubmit.</summary>
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
