/*
 * Reuses the black-list bottom bar, fixing its preferred width at 768 and labelling its action
 * button Delete.
 */
using UnityEngine;

public class ContactsBottomControl : BlackListBottomControl
{
	public override Point PreferableSize
	{
		get
		{
			Point preferableSize = base.PreferableSize;
			preferableSize.X = 768;
			return preferableSize;
		}
	}

	protected override string ActionButtonText
	{
		get
		{
			return Language.Common.Delete;
		}
	}
}
