/*
 * Drives one equipment slot cell of a hero set. Init fixes the set id once. UpdateData then finds
 * the armor worn in SlotId, loads its icon and class-type background, and sets markers by
 * comparing it against the supplied armor list. Red means no armor in the list shares the worn
 * armor's StringKey, and it also dims the icon and background to half alpha. Yellow means the key
 * matches only with different jewels. A click opens the set armor panel with those flags when the
 * slot holds armor, and pressing toggles the Effect object. Class-type loads run as coroutines on
 * PanelManager.Instance and are stopped on reload and on destroy.
 */
using UnityEngine;
using System.Collections;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class HeroSetSlotItem : NguiCommandBinding
{
	/// <summary>
	/// UpdateData does nothing until Init has run.
	/// </summary>
	private bool _inited;
	private int _setId;
	/// <summary>
	/// Kept so a pending class-type load can be stopped before a new one starts or when the cell is
	/// destroyed.
	/// </summary>
	private IEnumerator _classTypeCroutine;
	private ImageWaitAnimationHelper.AnimationData _waitAnimation;
    private Data.ArmorData _armorData;
    private bool _isRed;
    private bool _isYellow;
    
    //инспекторские поля
    public ProtectionType ProtectionType;
    public int SlotId;
	public UISprite ItemImage;
	public GameObject ItemIconBack;
	public UITexture ClassType;
	public UITexture Icon;
	public GameObject MarkerYellow;
	public GameObject MarkerRed;
    public GameObject Effect;

    //------------------------------------
    public bool MarkerIsEnabled
    {
        get { return _isRed || _isYellow; }
    }

	public void Init(int setId)
	{
		// Later calls are ignored even with a different set id, so the first Init decides which
		// set this cell shows.
		if (_inited)
		{
			return;
		}
		_inited = true;
		_setId = setId;
	}
	
	public void UpdateData(List<Data.ArmorData> allArmors)
	{
		if (!_inited)
		{
			return;
		}

		// Stops any pending background load so an older texture cannot be assigned after the new
		// data.
		if (_classTypeCroutine != null)
		{
			PanelManager.Instance.StopCoroutine(_classTypeCroutine);
		}

		// Both textures are cleared first, so an empty slot shows no leftover icon.
		Icon.mainTexture = null;
		ClassType.mainTexture = null;
        _armorData = GetWearedArmor(SlotId);
        if (_armorData!=null)
        {
            ItemIconBack.SetActive(false);
            UpdateIcon(_armorData.Id);
            UpdateTClassType(_armorData.ClassType); 
        }
	    else
	    {
	        ItemIconBack.SetActive(true);
	    }
	    // Markers are recomputed on every update. For an empty slot they are only reset.
	    InitMarkers(allArmors);
    }

	private void UpdateIcon(int armorId)
	{
		if (Icon == null)
		{
			return;
		}

		string realURL = CoreBase.Game.Dictionary.Armors[armorId].IconURL;
		
		// Any running wait animation on Icon is stopped before a new one starts, so only one is
		// active per load.
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = ImageWaitAnimationHelper.StartAnimation(Icon);
		
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		                      {
			Preload = false, sender = this, Callback = tex =>
				{
					//убрать анимацию ожидания
					ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
					_waitAnimation = null;
					Icon.mainTexture = tex;
				}
		}, realURL);
	}

	private void UpdateTClassType(MaterialClassType classType)
	{
		if (ClassType == null)
		{
			return;
		}
        // The path uses the enum's integer value. The coroutine adds the "GUI/Textures/" prefix
        // and loads it through Resources.LoadAsync.
        string path = "materialClassBackground/material_background" + (int)classType;

        if (_classTypeCroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_classTypeCroutine);
        }

        _classTypeCroutine = SetImageFromResourceCoroutine(ClassType, path);
        PanelManager.Instance.StartCoroutine(_classTypeCroutine);
	}

    /// <summary>
    /// Resets both flags, alphas and markers before deciding, so a state from the previous armor
    /// never carries over.
    /// </summary>
    private void InitMarkers(List<Data.ArmorData> allArmors)
    {
	    _isYellow = false;
	    _isRed = false;
	    Icon.alpha = 1;
	    ClassType.alpha = 1;
	    MarkerRed.SetActive(false);
	    MarkerYellow.SetActive(false);
        _armorData = GetWearedArmor(SlotId);
	    if (_armorData == null)
	    {
		    return;
	    }
	 
	    
        // Any list entry with the same StringKey is remembered. If its jewels also match, yellow
        // is cleared and the search stops. Otherwise yellow is set and the search continues. For
        // example, a copy with other jewels followed by an exact copy ends with no marker.
        Data.ArmorData allArmorsData = null;
        for (int i = 0; i < allArmors.Count; i++)
        {
            var armor = allArmors[i];
            if (armor.StringKey.Equals(_armorData.StringKey))//если есть такой же артефакт
            {
                //запоминаем его, что бы далее поискать, возможно, он надет на этого героя
	            allArmorsData = armor;
	            
                //выбор цвета подсветки квадрата 
                if (armor.StringKeyJewelries.Equals(_armorData.StringKeyJewelries))//если на нем такие же камни
                {
                    _isYellow = false;
                    break;
                }
                else
                {
                    _isYellow = true;
                }
            }
        }
        //Если искомый артефакт не был найден
        if (allArmorsData == null)
        {          
            // Red is set only when no list entry shares the key, and in that case yellow is always
            // still false.
            _isRed = true;
        }

        //подсвечиваем клетки
        if (_isRed)
        {
            MarkerRed.SetActive(true);
            Icon.alpha = 0.5f;
            ClassType.alpha = 0.5f;
        }
        else if (_isYellow)
        {
            MarkerYellow.SetActive(true);
        }
    }

	protected override void OnDestroy()
	{
		if (_classTypeCroutine != null)
		{
			PanelManager.Instance.StopCoroutine(_classTypeCroutine);
			_classTypeCroutine = null;
		}

		_armorData = null;
        base.OnDestroy();
	}

	private void OnClick()
	{
		// Maps this cell's slot number to the protection type used for the check below.
		ProtectionType protectionType = GetProtectionTypeBySlotId(SlotId);

		bool needToOpenPanel = true;
        Data.ArrayData<Data.ArmorData> wornArmors = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Armors;
		// Clears the flag if any armor worn in the set, with a dictionary entry, has the same
		// protection type.
		for (int i=0; i < wornArmors.Count; i++)
		{
			Data.ArmorData wornArmor = wornArmors[i];
			if (!CoreBase.Game.Dictionary.Armors.ContainsKey(wornArmor.Id))
			{
				continue;
			}
            DictionaryInfo.Armor wornArmorDictionaryEntry = CoreBase.Game.Dictionary.Armors[wornArmor.Id];

		    if (wornArmorDictionaryEntry.ProtectionType != protectionType) continue;
		    needToOpenPanel = false;
		    break;
		}

	    _armorData = GetWearedArmor(SlotId);
        // Combined with the check below, the armor panel opens only when this slot holds armor. An
        // empty slot plays the sound and opens nothing.
        needToOpenPanel = needToOpenPanel && _armorData == null;

        SoundManager.Instance.PlaySoundByName("click_base");

        if (!needToOpenPanel)
        {
            _armorData = GetWearedArmor(SlotId);
            if (_armorData!=null)
            {
                PanelManager.OpenHeroSetArmorPanel(_armorData, CoreBase.Game.Dictionary.Armors[_armorData.Id], _setId,
                                                SlotId, _isYellow, _isRed);
            }
        }
	}

    private void OnPress(bool pressed)
    {
        // The press effect is shown only for a filled slot.
        if (Effect == null || _armorData==null) return;
        Effect.SetActive(pressed);
    }

	private IEnumerator SetImageFromResourceCoroutine(UITexture property, string path)
	{
		//подождать конца кадра, чтобы не перегружать клиент при создании большого списка
		yield return null;
		path = "GUI/Textures/" + path;
		ResourceRequest request = Resources.LoadAsync(path, typeof(Texture2D));
		//дать загрузиться
		yield return request;
		//покрасить
		property.mainTexture = request.asset as Texture2D;
	}

    /// <summary>
    /// Returns the first armor in the set whose SlotId equals the argument, or null. The parameter
    /// hides the field of the same name.
    /// </summary>
    private Data.ArmorData GetWearedArmor(int SlotId)
    {
        Data.ArrayData<Data.ArmorData> armorDatas = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Armors;
        for (int i = 0; i < armorDatas.Count; i++)
        {
            Data.ArmorData armor = armorDatas[i];
            if (armor.SlotId != SlotId)
            {
                continue;
            }
            return armor;            
        }
        return null;        
    }

    /// <summary>
    /// Slot 1 maps to Armor, slots 2 to 4 to Perishable, Perishable2 and Perishable3, and slots 5
    /// and 6 both to Secret. Any other number falls back to Perishable.
    /// </summary>
    private ProtectionType GetProtectionTypeBySlotId(int slotId)
    {
        switch (slotId)
        {
            case 1:
                return ProtectionType.Armor;
            case 2:
                return ProtectionType.Perishable;
            case 3:
                return ProtectionType.Perishable2;
            case 4:
                return ProtectionType.Perishable3;
            case 5:
                return ProtectionType.Secret;
            case 6:
                return ProtectionType.Secret;
            default:
                return ProtectionType.Perishable;
        }
    }
}
