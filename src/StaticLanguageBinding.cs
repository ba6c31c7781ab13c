/*
 * Base for components that show localized text: subclasses implement TranslateInternal, which runs
 * on Awake, on Start and on each LanguageChanged event, after Init is called and only when
 * Category and Word are both set; the subscription is removed on destroy.
 */
using System;
using UnityEngine;

public abstract class StaticLanguageBinding : MonoBehaviour
{
	public string Category = string.Empty;
	public string Word = string.Empty;
	public int Index = -1;

	#region MonoBehaviour

	protected virtual void Awake()
	{
		Translate();
		LanguageInitializer.LanguageChanged += LanguageChangedHandler;
	}

	protected virtual void Start()
	{
		Translate();
	}

	#endregion

	protected void LanguageChangedHandler()
	{
		Translate();
	}

	private void Translate()
	{
		LanguageInitializer.Init(null);

		if (string.IsNullOrEmpty(Category) || string.IsNullOrEmpty(Word))
		{
			return;
		}
		
		TranslateInternal();
	}

	protected abstract void TranslateInternal();

	protected string GetText()
	{
		return LanguageHelper.GetLocalizationText(Category, Word, Index);
	}

	private void OnDestroy()
	{
		LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
	}
}
