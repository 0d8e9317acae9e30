using UnityEngine;

/// <summary>
/// Holds one tooltip text string, set once by the constructor.
/// </summary>
public class TooltipAttribute : PropertyAttribute 
{
/// <summary>
/// Add a tooltip above this field
/// </summary>

public readonly string text;

//constructor
public TooltipAttribute(string text)
{
this.text = text;
}
}
