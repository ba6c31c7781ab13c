/*
 * Specialises the input field for the mail chat prefab, computing its preferred height from base
 * sizes supplied by a resolved helper (107 and 62 when no helper is registered), the background's
 * growth and the keyboard height.
 */
using UnityEngine;

public class MailInputFieldControl : InputFieldControl
{
	public MailInputFieldControl()
		: base("ChatPanel/InputChat")
	{
	}

    private IMailInputFieldControlHelper _helper;

	public override Point PreferableSize
    {
	    get
	    {
		    // For example, with no helper and a background of 92, the result is 107 + (92 - 62) +
		    // keyboard, which is 137 with no keyboard shown.
		    var baseBackgroundHeight = _helper != null ? _helper.BackgroundBaseHeight() : 107;
		    var baseInputFieldHeight = _helper != null ? _helper.InputFieldBaseHeight() : 62;
		    var height = baseBackgroundHeight +
						 (_background.height - baseInputFieldHeight) +
						 (int)(KeyboardWrapper.Instance.KeyboardHeight/PanelManager.Instance.Scale);
		    return new Point(0, height, 0);
	    }
    }

	protected override void CreateControls()
    {
        // Resolved before base.CreateControls, because that call runs CheckState, which reads
        // PreferableSize and so _helper.
        _helper = IoCSetup.Resolve<IMailInputFieldControlHelper>();
        base.CreateControls();
    }
}
