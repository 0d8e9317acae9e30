using UnityEngine;

/// <summary>
/// Holds tooltip text plus a float range, all stored exactly as given.
/// </summary>
public class RangedTooltipAttribute : PropertyAttribute 
{
/// <summary>
/// Specify a float range for this field which has a tooltip above.
/// </summary>

public readonly float min;
public readonly float max;
public readonly string text;

//constructor
public RangedTooltipAttribute(string text, float min, float max)
{
this.text = text;
this.min = min;
this.max = max;
}
}
