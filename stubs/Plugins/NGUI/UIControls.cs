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

    public virtual bool isEnabled
    {
        get { return enabled; }
    }

    /// <summary>Stand-in only: a tap. Sends OnClick to the button's object, as the UI camera does.</summary>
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
    public int depth;

    [SerializeField]
    private float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

/// <summary>Nothing is drawn, so there are no bounds or spring to update; ResetPosition scrolls back to the top.</summary>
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
        transform.localPosition = Vector3.zero;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Lays out the active children top-down, cellHeight apart.</summary>
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0f, -index * cellHeight, child.localPosition.z);
                index++;
            }
        }
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField]
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField]
    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }
}
