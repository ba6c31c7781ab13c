/*
 * Shows the row that sits under an expanded party and holds a remove button. CreateControls fills
 * its description and caption, and RemoveClick forwards the press through Clicked, which the party
 * list item handles by asking for confirmation.
 */
using Data;
using EZData;
using UnityEngine;


public class AssaultPartyRemoveMember : DynamicControl
{
	private UnitData _unitData;
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateButtonCaptionProperty = new Property<string>();

	public AssaultPartyRemoveMember() : base("Assault/AssaultMemberInfoRemove")
	{
	}

	public event EmptyHandler Clicked;

	public Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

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
	
	public Property<string> ButtonCaptionProperty
	{
		get
		{
			return _privateButtonCaptionProperty;
		}
	}

	public string ButtonCaption
	{
		get
		{
			return ButtonCaptionProperty.GetValue();
		}
		set
		{
			ButtonCaptionProperty.SetValue(value);
		}
	}


	/// <summary>
	/// Does nothing when no handler is attached.
	/// </summary>
	public void RemoveClick()
	{
		if (Clicked != null) Clicked();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Description = Language.OnslaughtMoreDetailed_Dialog.YouCanRemoveThisJarlFromListOfParticipants;
		ButtonCaption = Language.Common.Remove;
	}
}
