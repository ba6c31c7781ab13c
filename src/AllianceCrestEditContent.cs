/*
 * Keeps the crest as three indexes counted from 0, parsed from Data "gerb" when the editor opens.
 * Each click steps or randomises them, and Show wraps the form into the chosen colour's forms
 * before InitCrest redraws.
 */
using System;

/// <summary>
/// The crest editor: the crest's icon, form and colour, each stepped through the dictionary's
/// choices, or all picked at random. Save hands the crest ("icon;form;color;0", counted from 0)
/// to the clan on the server (Data "saveGerb") or back to the form that asked for it.
/// </summary>
public class AllianceCrestEditContent : AllianceItemWithCrest
{
	private static readonly Random _random = new Random();

	private int _icon;
	private int _form;
	private int _color;

	public AllianceCrestEditContent()
		: base("AlliancePanel/AllianceCrestEditContent")
	{
	}

	public string Gerb
	{
		get { return _icon + ";" + _form + ";" + _color + ";0"; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// A missing or malformed "gerb" keeps all three indexes at 0, and an unparsable part
		// becomes 0.
		var parts = (Data.Get<string>("gerb") ?? string.Empty).Split(';');
		if (parts.Length == 4)
		{
			int.TryParse(parts[0], out _icon);
			int.TryParse(parts[1], out _form);
			int.TryParse(parts[2], out _color);
		}
		Show();
	}

	private int IconCount { get { return CoreBase.Game.Dictionary.AllianceCrestsIcons.Count; } }

	private int ColorCount { get { return CoreBase.Game.Dictionary.AllianceCrestsColors.Count; } }

	private int FormCount
	{
		get
		{
			var colors = CoreBase.Game.Dictionary.AllianceCrestsColors;
			// Colours are keyed from 1, so index _color looks up key _color + 1. An unknown colour
			// counts as one form.
			return colors.ContainsKey(_color + 1) ? ((CrestColor)colors[_color + 1]).Forms.Count : 1;
		}
	}

	private static int Step(int value, int delta, int count)
	{
		// Wraps both ways. For value 0, delta -1 and count 5: (-1 % 5 + 5) % 5 = 4. An empty
		// choice gives 0.
		return count <= 0 ? 0 : ((value + delta) % count + count) % count;
	}

	private void Show()
	{
		// The colour may have changed, so a form of 7 under 3 forms wraps to 1 here.
		_form = Step(_form, 0, FormCount);
		InitCrest(Gerb);
	}

	public void NextIconClick() { _icon = Step(_icon, 1, IconCount); Show(); }
	public void PrevIconClick() { _icon = Step(_icon, -1, IconCount); Show(); }
	public void NextFormClick() { _form = Step(_form, 1, FormCount); Show(); }
	public void PrevFormClick() { _form = Step(_form, -1, FormCount); Show(); }
	public void NextColorClick() { _color = Step(_color, 1, ColorCount); Show(); }
	public void PrevColorClick() { _color = Step(_color, -1, ColorCount); Show(); }

	public void RandomClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		_icon = _random.Next(Math.Max(1, IconCount));
		// The colour is drawn before the form because FormCount reads _color.
		_color = _random.Next(Math.Max(1, ColorCount));
		_form = _random.Next(Math.Max(1, FormCount));
		Show();
	}

	public void SaveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The crest and the flag are read before PanelManager.Back leaves the panel.
		var gerb = Gerb;
		var save = Data.Get<bool>("saveGerb");
		PanelManager.Back();
		if (save)
		{
			CoreBase.Server.Alliance.ChangeGerb(gerb);
		}
		else
		{
			CoreBase.Game.AllianceManager.SelectGerb(gerb);
		}
	}
}
