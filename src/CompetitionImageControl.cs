/*
 * Shows the opened competition's picture: on creation it reads the user's opened competition and,
 * when that has an image URL, starts loading the texture at that URL into IconProperty.
 */
using EZData;
using UnityEngine;

public class CompetitionImageControl : DynamicControl
{
    /// <summary>
    /// Refreshed from the user's opened competition in each CreateControls; protected so subclasses
    /// can read it.
    /// </summary>
    protected CompetitionData _competitionData;

    public CompetitionImageControl() : base("Competitions/CompetitionImageControl")
    {
    }

    public EZData.Property<Texture2D> IconProperty { get; } = new EZData.Property<Texture2D>();
    public Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DescriptionProperty { get; } = new EZData.Property<string>();
    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _competitionData = CoreBase.Game.User.CompetitionOpened;

        if (_competitionData == null)
        {
            return;
        }

        // An empty URL skips the load and leaves the icon unset.
        if (_competitionData.ImageUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.ImageUrl, IconProperty, null, this, true);
        }

        Update();
    }
}
