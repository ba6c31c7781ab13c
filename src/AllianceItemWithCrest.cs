using EZData;
using UnityEngine;

/// <summary>
/// A clan control that shows the clan's crest: its icon and its form in the crest's colour.
/// </summary>
public class AllianceItemWithCrest : DynamicControl
{
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

	public AllianceItemWithCrest(string prefabName)
		: base(prefabName)
	{
	}

	public Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
	public Texture2D FormTexture { get { return FormTextureProperty.GetValue(); } set { FormTextureProperty.SetValue(value); } }

	public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
	public Texture2D IconTexture { get { return IconTextureProperty.GetValue(); } set { IconTextureProperty.SetValue(value); } }

	/// <summary>
	/// The crest string has four ';' parts: icon, form and colour keys, counted from 0 while the
	/// dictionaries count from 1, and a fourth that is not read. Any other string is ignored.
	/// </summary>
	protected void InitCrest(string crest)
	{
		if (string.IsNullOrEmpty(crest))
		{
			return;
		}
		var parts = crest.Split(';');
		if (parts.Length != 4 || parts[0].Length == 0 || parts[1].Length == 0 || parts[2].Length == 0 || parts[3].Length == 0)
		{
			return;
		}
		int iconKey, formKey, colorKey;
		if (!int.TryParse(parts[0], out iconKey) || !int.TryParse(parts[1], out formKey) || !int.TryParse(parts[2], out colorKey))
		{
			return;
		}
		var dictionary = CoreBase.Game.Dictionary;
		if (dictionary.AllianceCrestsIcons.ContainsKey(iconKey + 1))
		{
			SetImage(IconTextureProperty, dictionary.AllianceCrestsIcons[iconKey + 1].AssetId, false);
		}
		if (!dictionary.AllianceCrestsColors.ContainsKey(colorKey + 1))
		{
			return;
		}
		var color = (CrestColor)dictionary.AllianceCrestsColors[colorKey + 1];
		if (color.Forms.ContainsKey(formKey + 1))
		{
			SetImage(FormTextureProperty, color.Forms[formKey + 1].AssetId, false);
		}
	}
}
