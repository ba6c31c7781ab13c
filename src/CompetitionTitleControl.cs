/*
 * A simple title control that shows the text given to its constructor through a bound property.
 */
using EZData;
using UnityEngine;

public class CompetitionTitleControl : DynamicControl
{
    public CompetitionTitleControl(string text) : base("Competitions/CompetitionTitleControl")
    {
        Text = text;
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
}
