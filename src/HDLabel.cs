using HDModel.Util;

/// <summary>
/// The game's label: a UILabel with text and colour setters.
/// </summary>
public class HDLabel : UILabel
{
    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>Sets the text and marks the label changed, so it redraws at once.</summary>
    public void ForceText(string value)
    {
        text = value;
        MarkAsChanged();
    }

    /// <summary>hex: "RRGGBB", with or without '#'.</summary>
    public void SetColor(string hex)
    {
        color = HDUtil.hexToColor(hex);
    }
}
