/*
 * Puts the localized text for Category and Word into a Hint, fetching the Hint component on first
 * use.
 */
using UnityEngine;

[RequireComponent(typeof(Hint))]
public class StaticHintBinding : StaticLanguageBinding
{
	public Hint TargetHint;

	protected override void TranslateInternal()
	{
		if (string.IsNullOrEmpty(Category) || string.IsNullOrEmpty(Word))
		{
			return;
		}

		if (TargetHint == null)
		{
			TargetHint = GetComponent<Hint>();
		}

		TargetHint.Text = GetText();
	}
}
