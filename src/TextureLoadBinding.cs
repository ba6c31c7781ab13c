/*
 * A bool binding that loads a language-specific texture and material into a UITexture when true
 * and drops them when false. The language comes from a saved preference, falling back to the
 * system language.
 */
using UnityEngine;

public class TextureLoadBinding : CustomBindingTemplate<bool>
{
    public string MaterialPath;
    public string MaterialPathJp;
    public string MaterialPathKr;
    private UITexture _uiTexture;
    private string _currentTexture = string.Empty;
    private string _currentMaterial = string.Empty;
    public string texturePath = string.Empty;
    public string texturePathJp = string.Empty;
    public string texturePathKr = string.Empty;

    public override void Awake()
    {
        base.Awake();
        _uiTexture = GetComponent<UITexture>();
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (_uiTexture == null) return;

        // An empty saved value means no language was chosen, so the system language is used
        // instead.
        string lang = PlayerPrefs.GetString("Lang", string.Empty);
        if (lang.Length <= 0) lang = LanguageInitializer.systemLanguage();

        // The default paths are used for any language other than "jp" or "kr", and also when the
        // localized path is empty.
        _currentTexture = texturePath;
        _currentMaterial = MaterialPath;
        switch (lang)
        {
            case "jp":
                if (!string.IsNullOrEmpty(texturePathJp)) _currentTexture = texturePathJp;
                if (!string.IsNullOrEmpty(MaterialPathJp)) _currentMaterial = MaterialPathJp;
                break;
            case "kr":
                if (!string.IsNullOrEmpty(texturePathKr)) _currentTexture = texturePathKr;
                if (!string.IsNullOrEmpty(MaterialPathKr)) _currentMaterial = MaterialPathKr;
                break;
        }

        // An empty path leaves that slot on the UITexture unchanged for both true and false.
        if (!string.IsNullOrEmpty(_currentTexture))
        {
            _uiTexture.mainTexture = newValue ? Resources.Load<Texture2D>(_currentTexture) : null;
        }

        if (!string.IsNullOrEmpty(_currentMaterial))
        {
            _uiTexture.material = newValue ? Resources.Load<Material>(_currentMaterial) : null;
        }

        if (newValue) return;

        // Clearing the references first lets the deferred cleanup treat the released assets as
        // unused.
        Helper.Wait1Frame(() =>
        {
            UIDrawCall.ReleaseInactive();
            CoreBase.UnloadUnusedAssets();
        }, "TextureLoadBinding");
    }
}
