/*
 * Shows one news item in full through three bindable properties: its caption, its full text and
 * its picture. Show sets the text at once, clears the picture and, when the item has an image
 * address, passes the picture property itself to Helper.LoadWebImage. It then refreshes the
 * parent.
 */
using EZData;
using UnityEngine;

/// <summary>A news item in full: its caption, text and picture.</summary>
public class NewsDetailsBlock : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateContentProperty = new Property<string>();
	private readonly Property<Texture2D> _privateNewsImageProperty = new Property<Texture2D>();

	public NewsDetailsBlock()
		: base("News/NewsDetailsBlock")
	{
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> ContentProperty { get { return _privateContentProperty; } }
	public string Content { get { return ContentProperty.GetValue(); } set { ContentProperty.SetValue(value); } }

	public Property<Texture2D> NewsImageProperty { get { return _privateNewsImageProperty; } }
	public Texture2D NewsImage { get { return NewsImageProperty.GetValue(); } set { NewsImageProperty.SetValue(value); } }

	public void Show(NewsData news)
	{
		Title = news.Caption;
		Content = news.FullDescription;
		// Show is called again for every item the panel steps to, so the old picture is cleared
		// first and never stays on an item that has no image.
		NewsImage = null;
		if (!string.IsNullOrEmpty(news.ImageUrl))
		{
			Helper.LoadWebImage(news.ImageUrl, NewsImageProperty);
		}
		// The block may not be attached yet, and then the refresh is skipped.
		if (Parent != null)
		{
			Parent.Update();
		}
	}
}
