/*
 * Loads textures and sprites into EZData properties, either from asset bundles with tracked paths
 * or from Resources through coroutines. SetImage records which path each property is waiting for.
 * When the bundle callback arrives, SetImageCallback applies the asset only if the property still
 * wants that path, and otherwise releases it. Replacing or clearing a path unloads the previous
 * asset, and CleanTextures clears every tracked property and stops pending Resources loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;

public class DynamicImageLoader
{
	/// <summary>
	/// The getter is used only to name the owner in warning messages.
	/// </summary>
	public DynamicImageLoader(Func<string> uniqueNameGetter)
	{
		this.uniqueNameGetter = uniqueNameGetter;
	}

	public void SetImageCallback(Property property, string path, UnityEngine.Object resource, bool unloadImmediately)
	{
		bool flag = string.IsNullOrEmpty(path);
		if (!flag)
		{
			if (_resourceProperties == null)
			{
				_resourceProperties = new Dictionary<Property, string>();
			}
			// A property that was reassigned or cleared while its load was pending no longer maps
			// to this path, so the late asset is unloaded instead of shown.
			bool isCurrent = _resourceProperties.ContainsKey(property);
			if (isCurrent)
			{
				isCurrent = (_resourceProperties[property] == path);
			}
			if (!isCurrent)
			{
				UnloadResourceForProperty(property, path, unloadImmediately);
				return;
			}
		}
		Property<Texture2D> property2 = property as Property<Texture2D>;
		if (property2 != null)
		{
			Texture2D texture2D = resource as Texture2D;
			// An empty path arrives here from SetImage to clear the property to null, and it
			// raises no warning.
			if (!flag && texture2D == null)
			{
				CoreBase.LogWarning("Not valid object loaded for texture property: this '{0}', resource '{1}'", new object[]
				{
					uniqueNameGetter(),
					resource
				});
			}
			property2.SetValue(texture2D);
			return;
		}
		Property<Sprite> property3 = property as Property<Sprite>;
		if (property3 != null)
		{
			Sprite sprite = resource as Sprite;
			if (!flag && sprite == null)
			{
				CoreBase.LogWarning("Not valid object loaded for sprite property: this '{0}', resource '{1}'", new object[]
				{
					uniqueNameGetter(),
					resource
				});
			}
			property3.SetValue(sprite);
		}
	}

	public void CleanTextures()
	{
		if (_resourceProperties != null)
		{
			// SetImage with a null path removes the first entry on each pass, so the loop ends
			// once every tracked path is unloaded.
			while (_resourceProperties.Count > 0)
			{
				SetImage(_resourceProperties.First<KeyValuePair<Property, string>>().Key, null, false);
			}
		}
		if (_imageFromResources != null)
		{
			foreach (KeyValuePair<Property<Texture2D>, IEnumerator> keyValuePair in _imageFromResources)
			{
				// Coroutines run on the PanelManager because this class is not a MonoBehaviour.
				PanelManager.Instance.StopCoroutine(keyValuePair.Value);
			}
			_imageFromResources.Clear();
		}
	}

	protected internal void SetImageFromResource(Property<Texture2D> property, string path, bool now = false, bool customPath = false)
	{
		// A newer request for the same property cancels the older pending one, so the older one
		// cannot overwrite the result.
		if (_imageFromResources != null && _imageFromResources.ContainsKey(property))
		{
			PanelManager.Instance.StopCoroutine(_imageFromResources[property]);
			_imageFromResources.Remove(property);
		}
		if (now)
		{
			if (!customPath)
			{
				path = "GUI/Textures/" + path;
			}
			Texture2D value = Resources.Load<Texture2D>(path);
			property.SetValue(value);
			return;
		}
		if (_imageFromResources == null)
		{
			_imageFromResources = new Dictionary<Property<Texture2D>, IEnumerator>();
		}
		IEnumerator enumerator = SetImageFromResourceCoroutine(property, path, customPath);
		_imageFromResources[property] = enumerator;
		PanelManager.Instance.StartCoroutine(enumerator);
	}

	private IEnumerator SetImageFromResourceCoroutine(Property<Texture2D> property, string path, bool customPath)
	{
		// Loading starts one frame later. The entry removes itself once the asset is set.
		yield return null;
		if (!customPath)
		{
			path = "GUI/Textures/" + path;
		}
		ResourceRequest request = Resources.LoadAsync<Texture2D>(path);
		yield return request;
		property.SetValue(request.asset as Texture2D);
		_imageFromResources.Remove(property);
		yield break;
	}

	protected internal void SetImage(Property property, string path, bool unloadImmediately = false)
	{
		if (_resourceProperties != null && _resourceProperties.ContainsKey(property))
		{
			string text = _resourceProperties[property];
			if (!string.IsNullOrEmpty(text))
			{
				// A path that is already requested or loaded is kept, which avoids a second load
				// and unload.
				if (text == path)
				{
					return;
				}
				UnloadResourceForProperty(property, text, unloadImmediately);
			}
			_resourceProperties.Remove(property);
		}
		if (string.IsNullOrEmpty(path))
		{
			SetImageCallback(property, path, null, unloadImmediately);
			return;
		}
		if (_resourceProperties == null)
		{
			_resourceProperties = new Dictionary<Property, string>();
		}
		// Recorded before the load starts so the callback can tell whether the result is still
		// wanted.
		_resourceProperties[property] = path;
		if (property is Property<Texture2D>)
		{
			Bundles.Textures.Load(new LoadWaiter<Texture2D>
			{
				Preload = false,
				sender = this,
				Callback = delegate(Texture2D texture)
				{
					SetImageCallback(property, path, texture, unloadImmediately);
				}
			}, path, false, 1);
			return;
		}
		if (property is Property<Sprite>)
		{
			Bundles.Sprites.Load(new LoadWaiter<Sprite>
			{
				Preload = false,
				sender = this,
				Callback = delegate(Sprite texture)
				{
					SetImageCallback(property, path, texture, unloadImmediately);
				}
			}, path, false, 1);
		}
	}

	private void UnloadResourceForProperty(Property property, string path, bool unloadImmediately)
	{
		if (property is Property<Texture2D>)
		{
			// Without immediate unloading, the bundle system frees the asset only on its last
			// unload.
			Bundles.Textures.UnloadAsset(path, unloadImmediately ? UnloadType.Immediately : UnloadType.OnLastUnload);
			return;
		}
		if (property is Property<Sprite>)
		{
			Bundles.Sprites.UnloadAsset(path, unloadImmediately ? UnloadType.Immediately : UnloadType.OnLastUnload);
		}
	}

	private readonly Func<string> uniqueNameGetter;

	private Dictionary<Property, string> _resourceProperties;

	private Dictionary<Property<Texture2D>, IEnumerator> _imageFromResources;
}
