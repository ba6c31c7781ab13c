/*
 * Builds the hero tab of another player's profile from a Data.UserStatistic. The constructor
 * copies the level and name, then works out the experience bar and its texts from the next level's
 * entry in the game dictionary. It then loads the hero model and the six equipment slot icons.
 * Each shown value lives in an EZData.Property, wrapped by a plain property that calls GetValue
 * and SetValue. Slots are found by numeric slot id in the hero's armor list: 1 head, 2 chest, 3
 * boots, 4 weapon, 5 belt, 6 amulet. The same lookup backs the click handlers that open the armor
 * panel for a worn item, so the statistics passed in must carry a Hero.
 */
using System;
using System.Collections.Generic;
using EZData;

/// <summary>
/// Hero tab of the enemy hero presentation controller
/// </summary>
class EnemyPlayerHeroControl : DynamicControl
{
	/// <summary>
	/// Source of everything shown here, set first thing in the constructor. GetWearedArmor reads
	/// Hero.Armors.List from this field on every call, so the click handlers use whatever it holds
	/// at click time.
	/// </summary>
	public Data.UserStatistic UserStatistic;
	
	/// <summary>
	/// Hero model
	/// </summary>
			
	readonly global::EZData.Property<UnityEngine.Sprite> _privateHeroModelProperty = new global::EZData.Property<UnityEngine.Sprite>();

	/// <summary>
	/// Exposes the Property object itself; HeroModel below reads and writes through this same
	/// object, so a value set either way is seen by both.
	/// </summary>
	public global::EZData.Property<UnityEngine.Sprite> HeroModelProperty {
		get {
			return _privateHeroModelProperty;
		}
	}


	/// <summary>
	/// Filled by SetImage in LoadHeroModel, which is handed the Property rather than a sprite;
	/// nothing in this class assigns HeroModel directly.
	/// </summary>
	public UnityEngine.Sprite HeroModel {
		get {
			return HeroModelProperty.GetValue ();
		}
		set { 
			HeroModelProperty.SetValue (value);
		}
	}
			
		

	/// <summary>
	/// Hero level
	/// </summary>
	
	readonly global::EZData.Property<int> _privateLevelProperty = new global::EZData.Property<int>();
	
	public global::EZData.Property<int> LevelProperty {
		get {
			return _privateLevelProperty;
		}
	}
	
	
	/// <summary>
	/// Copied from the hero once in the constructor and not refreshed afterwards.
	/// </summary>
	public int Level {
		get {
			return LevelProperty.GetValue ();
		}
		set { 
			LevelProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Name of the user`s hero (if it is named)
	/// </summary>
	readonly global::EZData.Property<string> _privateNameProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> NameProperty {
		get {
			return _privateNameProperty;
		}
	}
	
	
	/// <summary>
	/// Copied as is from the hero in the constructor, with no substitute text when the hero has no
	/// name.
	/// </summary>
	public string Name {
		get {
			return NameProperty.GetValue ();
		}
		set { 
			NameProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Value of the expirience slider
	/// </summary>
	
	readonly global::EZData.Property<float> _privateExpSliderValueProperty = new global::EZData.Property<float>();
	
	public global::EZData.Property<float> ExpSliderValueProperty {
		get {
			return _privateExpSliderValueProperty;
		}
	}
	
	
	/// <summary>
	/// Fraction of the bar to fill: exactly 1.0 at maximum level, otherwise the ratio worked out in
	/// the constructor.
	/// </summary>
	public float ExpSliderValue {
		get {
			return ExpSliderValueProperty.GetValue ();
		}
		set { 
			ExpSliderValueProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Text of the expirience of the hero
	/// </summary>
	
	readonly global::EZData.Property<string> _privateExpTextProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> ExpTextProperty {
		get {
			return _privateExpTextProperty;
		}
	}
	
	
	/// <summary>
	/// Combined current and next-level experience joined by a slash; at maximum level it holds the
	/// same Maximum text as MaximumLevelText.
	/// </summary>
	public string ExpText {
		get {
			return ExpTextProperty.GetValue ();
		}
		set { 
			ExpTextProperty.SetValue (value);
		}
	}
	/// <summary>
	/// Current expirienc text
	/// </summary>
	
	readonly global::EZData.Property<string> _privateCurrentExpTextProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> CurrentExpTextProperty {
		get {
			return _privateCurrentExpTextProperty;
		}
	}
	
	
	/// <summary>
	/// CurrentExpText, ExpMaxText and Slash hold the parts of ExpText as separate values; they are
	/// set only when a next level exists and left untouched at maximum level.
	/// </summary>
	public string CurrentExpText {
		get {
			return CurrentExpTextProperty.GetValue ();
		}
		set { 
			CurrentExpTextProperty.SetValue (value);
		}
	}
	/// <summary>
	/// Expirience needed for the next level of the hero
	/// </summary>
	
	readonly global::EZData.Property<string> _privateExpMaxTextProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> ExpMaxTextProperty {
		get {
			return _privateExpMaxTextProperty;
		}
	}
	
	
	public string ExpMaxText {
		get {
			return ExpMaxTextProperty.GetValue ();
		}
		set { 
			ExpMaxTextProperty.SetValue (value);
		}
	}
	/// <summary>
	/// Text shown when the hero has reached the maximum level
	/// </summary>
	
	readonly global::EZData.Property<string> _privateMaximumLevelTextProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> MaximumLevelTextProperty {
		get {
			return _privateMaximumLevelTextProperty;
		}
	}
	
	
	/// <summary>
	/// Holds the Maximum text only at maximum level and is set to string.Empty when a next level
	/// exists.
	/// </summary>
	public string MaximumLevelText {
		get {
			return MaximumLevelTextProperty.GetValue ();
		}
		set { 
			MaximumLevelTextProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Daw slash between current and maximum expirience
	/// </summary>
	
	readonly global::EZData.Property<string> _privateSlashProperty = new global::EZData.Property<string>();
	
	public global::EZData.Property<string> SlashProperty {
		get {
			return _privateSlashProperty;
		}
	}
	
	
	public string Slash {
		get {
			return SlashProperty.GetValue ();
		}
		set { 
			SlashProperty.SetValue (value);
		}
	}


	#region Head slot

	/// <summary>
	/// Controls the user`s hed icon texture (as user have weared one hat at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedHeadImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedHeadImageProperty {
		get {
			return _privateWearedHeadImageProperty;
		}
	}
	
	
	/// <summary>
	/// Head icon, filled from the item in slot id 1.
	/// </summary>
	public UnityEngine.Texture2D WearedHeadImage {
		get {
			return WearedHeadImageProperty.GetValue ();
		}
		set { 
			WearedHeadImageProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedHeadBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedHeadBackVisibleProperty {
		get {
			return _privateWearedHeadBackVisibleProperty;
		}
	}
	
	
	/// <summary>
	/// True when slot 1 has no item and false once an icon is loaded; the other five slots follow
	/// the same rule with their own flags.
	/// </summary>
	public bool WearedHeadBackVisible {
		get {
			return WearedHeadBackVisibleProperty.GetValue ();
		}
		set { 
			WearedHeadBackVisibleProperty.SetValue (value);
		}
	}

	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedHeadClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedHeadClassTypeProperty {
		get {
			return _privateWearedHeadClassTypeProperty;
		}
	}
	
	
	/// <summary>
	/// Background texture picked by the item's ClassType in LoadItems; never assigned when the slot
	/// is empty.
	/// </summary>
	public UnityEngine.Texture2D WearedHeadClassType {
		get {
			return WearedHeadClassTypeProperty.GetValue ();
		}
		set { 
			WearedHeadClassTypeProperty.SetValue (value);
		}
	}

	#endregion


	#region Armor slot

	/// <summary>
	/// Controls the user`s armor icon texture (as user have weared one armor at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedArmorImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedArmorImageProperty {
		get {
			return _privateWearedArmorImageProperty;
		}
	}
	
	
	/// <summary>
	/// Chest icon, filled from the item in slot id 2.
	/// </summary>
	public UnityEngine.Texture2D WearedArmorImage {
		get {
			return WearedArmorImageProperty.GetValue ();
		}
		set { 
			WearedArmorImageProperty.SetValue (value);
		}
	}

	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedArmorBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedArmorBackVisibleProperty {
		get {
			return _privateWearedArmorBackVisibleProperty;
		}
	}
	
	
	public bool WearedArmorBackVisible {
		get {
			return WearedArmorBackVisibleProperty.GetValue ();
		}
		set { 
			WearedArmorBackVisibleProperty.SetValue (value);
		}
	}

	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedArmorClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedArmorClassTypeProperty {
		get {
			return _privateWearedArmorClassTypeProperty;
		}
	}
	
	
	public UnityEngine.Texture2D WearedArmorClassType {
		get {
			return WearedArmorClassTypeProperty.GetValue ();
		}
		set { 
			WearedArmorClassTypeProperty.SetValue (value);
		}
	}

	#endregion


	#region Boots slot
	
	/// <summary>
	/// Controls the user`s boots icon texture (as user have weared one boots at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedBootsImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedBootsImageProperty {
		get {
			return _privateWearedBootsImageProperty;
		}
	}
	
	
	/// <summary>
	/// Boots icon, filled from the item in slot id 3.
	/// </summary>
	public UnityEngine.Texture2D WearedBootsImage {
		get {
			return WearedBootsImageProperty.GetValue ();
		}
		set { 
			WearedBootsImageProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedBootsBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedBootsBackVisibleProperty {
		get {
			return _privateWearedBootsBackVisibleProperty;
		}
	}
	
	
	public bool WearedBootsBackVisible {
		get {
			return WearedBootsBackVisibleProperty.GetValue ();
		}
		set { 
			WearedBootsBackVisibleProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedBottsClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedBootsClassTypeProperty {
		get {
			return _privateWearedBottsClassTypeProperty;
		}
	}
	
	
	public UnityEngine.Texture2D WearedBootsClassType {
		get {
			return WearedBootsClassTypeProperty.GetValue ();
		}
		set { 
			WearedBootsClassTypeProperty.SetValue (value);
		}
	}
	
	#endregion
	
	
	#region Weapon slot
	
	/// <summary>
	/// Controls the user`s weapon icon texture (as user have weared one weapon at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedWeaponImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedWeaponImageProperty {
		get {
			return _privateWearedWeaponImageProperty;
		}
	}
	
	
	/// <summary>
	/// Weapon icon, filled from the item in slot id 4.
	/// </summary>
	public UnityEngine.Texture2D WearedWeaponImage {
		get {
			return WearedWeaponImageProperty.GetValue ();
		}
		set { 
			WearedWeaponImageProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedWeaponBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedWeaponBackVisibleProperty {
		get {
			return _privateWearedWeaponBackVisibleProperty;
		}
	}
	
	
	public bool WearedWeaponBackVisible {
		get {
			return WearedWeaponBackVisibleProperty.GetValue ();
		}
		set { 
			WearedWeaponBackVisibleProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedWeaponClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedWeaponClassTypeProperty {
		get {
			return _privateWearedWeaponClassTypeProperty;
		}
	}
	
	
	public UnityEngine.Texture2D WearedWeaponClassType {
		get {
			return WearedWeaponClassTypeProperty.GetValue ();
		}
		set { 
			WearedWeaponClassTypeProperty.SetValue (value);
		}
	}
	
	#endregion
	
	
	#region Accessories Left slot
	
	/// <summary>
	/// Controls the user`s accessories left icon texture (as user have weared one accessories at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedAccessoriesLeftImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedAccessoriesLeftImageProperty {
		get {
			return _privateWearedAccessoriesLeftImageProperty;
		}
	}
	
	
	/// <summary>
	/// Left accessory icon, filled from the item in slot id 5, which LoadItems labels Belt.
	/// </summary>
	public UnityEngine.Texture2D WearedAccessoriesLeftImage {
		get {
			return WearedAccessoriesLeftImageProperty.GetValue ();
		}
		set { 
			WearedAccessoriesLeftImageProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedAccessoriesLeftBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedAccessoriesLeftBackVisibleProperty {
		get {
			return _privateWearedAccessoriesLeftBackVisibleProperty;
		}
	}
	
	
	public bool WearedAccessoriesLeftBackVisible {
		get {
			return WearedAccessoriesLeftBackVisibleProperty.GetValue ();
		}
		set { 
			WearedAccessoriesLeftBackVisibleProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedAccessoriesLeftClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedAccessoriesLeftClassTypeProperty {
		get {
			return _privateWearedAccessoriesLeftClassTypeProperty;
		}
	}
	
	
	public UnityEngine.Texture2D WearedAccessoriesLeftClassType {
		get {
			return WearedAccessoriesLeftClassTypeProperty.GetValue ();
		}
		set { 
			WearedAccessoriesLeftClassTypeProperty.SetValue (value);
		}
	}
	
	#endregion
	
	
	#region Accessories Right slot
	
	/// <summary>
	/// Controls the user`s accessories right icon texture (as user have weared one accessories right at a time only)
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedAccessoriesRightImageProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedAccessoriesRightImageProperty {
		get {
			return _privateWearedAccessoriesRightImageProperty;
		}
	}
	
	
	/// <summary>
	/// Right accessory icon, filled from the item in slot id 6, which LoadItems labels Amulet.
	/// </summary>
	public UnityEngine.Texture2D WearedAccessoriesRightImage {
		get {
			return WearedAccessoriesRightImageProperty.GetValue ();
		}
		set { 
			WearedAccessoriesRightImageProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// Controls the visibility of the empty slot background
	/// </summary>
	
	readonly global::EZData.Property<bool> _privateWearedAccessoriesRightBackVisibleProperty = new global::EZData.Property<bool>();
	
	public global::EZData.Property<bool> WearedAccessoriesRightBackVisibleProperty {
		get {
			return _privateWearedAccessoriesRightBackVisibleProperty;
		}
	}
	
	
	public bool WearedAccessoriesRightBackVisible {
		get {
			return WearedAccessoriesRightBackVisibleProperty.GetValue ();
		}
		set { 
			WearedAccessoriesRightBackVisibleProperty.SetValue (value);
		}
	}
	
	/// <summary>
	/// The class type of every item
	/// </summary>
	
	readonly global::EZData.Property<UnityEngine.Texture2D> _privateWearedAccessoriesRightClassTypeProperty = new global::EZData.Property<UnityEngine.Texture2D>();
	
	public global::EZData.Property<UnityEngine.Texture2D> WearedAccessoriesRightClassTypeProperty {
		get {
			return _privateWearedAccessoriesRightClassTypeProperty;
		}
	}
	
	
	public UnityEngine.Texture2D WearedAccessoriesRightClassType {
		get {
			return WearedAccessoriesRightClassTypeProperty.GetValue ();
		}
		set { 
			WearedAccessoriesRightClassTypeProperty.SetValue (value);
		}
	}
	
	#endregion

    /// <summary>
    /// The hero presentation (hero information shared between other components)
    /// </summary>
    public EnemyPlayerHeroControl(Data.UserStatistic userStatistic)
        : base("EnemyPlayerPanel/HeroTabController")
    {
        // Must be stored before LoadItems runs, because GetWearedArmor reads this.UserStatistic;
        // with the field still null the slot lookup would throw.
        UserStatistic = userStatistic;

        Data.HeroData hero = UserStatistic.Hero;

        Level = userStatistic.Hero.Level;
        Name = userStatistic.Hero.Name;

        #region Hero Experience

        // The hero counts as maximum level when the level dictionary has no entry for the next
        // level. For example, if HeroLevels has keys up to 30, a level 30 hero takes this branch
        // and gets a full bar.
        if (!CoreBase.Game.Dictionary.HeroLevels.ContainsKey(hero.Level + 1))
        {
            ExpSliderValue = 1.0f;
            ExpText = Language.Common.Maximum;
            MaximumLevelText = Language.Common.Maximum;
        }
        else
        {
            // The next level's entry is the yardstick for the bar and texts: a level 4 hero is
            // measured against HeroLevels[5].Xp.
            DictionaryInfo.HeroLevel nextLevelInfo = CoreBase.Game.Dictionary.HeroLevels[hero.Level + 1];
            // Ratio of the hero's current experience to the next level's threshold.
            ExpSliderValue = hero.Xp / nextLevelInfo.Xp;
            // Both numbers pass through the same formatter call with "," as separator, as
            // CurrentExpText and ExpMaxText do below, so the joined text and the separate parts
            // show the same figures.
            ExpText = string.Format("{0}/{1}", 
                                    Helper.FormatNumberWithSeparator(hero.Xp, ",", false), 
                                    Helper.FormatNumberWithSeparator(nextLevelInfo.Xp, ",", false)
                                    );

            CurrentExpText = Helper.FormatNumberWithSeparator(hero.Xp, ",", false);
            ExpMaxText = Helper.FormatNumberWithSeparator(nextLevelInfo.Xp, ",", false);
            Slash = "/";
            // Cleared so no maximum-level text shows next to the numbers.
            MaximumLevelText = string.Empty; 
        }

        #endregion


        // LoadHeroModel and LoadItems are virtual and called from the constructor. An override in
        // a derived class therefore runs before that class's own constructor body and cannot rely
        // on fields that body sets.
        LoadHeroModel(hero);

        LoadItems();
    }

    /// <summary>
    /// Loads the hero model
    /// </summary>
    /// <param name="hero">Hero information</param>
    protected virtual void LoadHeroModel(Data.HeroData hero)
    {
		// Hands HeroModelProperty and the skin model from DataHelper to SetImage, which fills the
		// Property.
		SetImage(HeroModelProperty, DataHelper.GetHeroSkinModel(hero, 0));
    }


    #region Uri Loader

    /// <summary>
    /// Fills all six slots the same way. If the slot id has an item, it hides the empty background,
    /// loads the icon from the armor dictionary's IconURL and loads the class background from
    /// resources. If not, it only shows the empty background, leaving the icon and class texture as
    /// they were. Each block touches only its own slot's properties, so their order does not
    /// matter.
    /// </summary>
    protected virtual void LoadItems()
    {	
        //Chest(Item)
		Data.ArmorData wearedArmor = GetWearedArmor(2);
		if (wearedArmor != null)
		{
            WearedArmorBackVisible = false;
            SetImage(WearedArmorImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);

            // The resource path is the fixed prefix plus the integer value of ClassType; a
            // ClassType whose value is 2 gives "materialClassBackground/material_background2".
            SetImageFromResource(WearedArmorClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
		}
		else
		{
            // Only the flag changes here; the slot's image and class texture keep whatever they
            // held before.
            WearedArmorBackVisible = true;
		}
        //Boots(Item)
		wearedArmor = GetWearedArmor(3);
		// Slot id 3 feeds the boots properties, matching BootsClick.
		if (wearedArmor != null)
        {
            WearedBootsBackVisible = false;
            SetImage(WearedBootsImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
            
            SetImageFromResource(WearedBootsClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
        }
        else
        {
            WearedBootsBackVisible = true;
        }
        //Head(Item)
		wearedArmor = GetWearedArmor(1);
		// Slot id 1 feeds the head properties, matching HelmClick.
		if (wearedArmor != null)
        {
            WearedHeadBackVisible = false;
            SetImage(WearedHeadImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
            
            SetImageFromResource(WearedHeadClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
        }
        else
        {
            WearedHeadBackVisible = true;
        }
        //Weapon(Item)
		wearedArmor = GetWearedArmor(4);
		// Slot id 4 feeds the weapon properties, matching WeaponClick.
		if (wearedArmor != null)
        {
            WearedWeaponBackVisible = false;
            SetImage(WearedWeaponImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
            
            SetImageFromResource(WearedWeaponClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
        }
        else
        {
            WearedWeaponBackVisible = true;
        }

        //Belt(Item)
		wearedArmor = GetWearedArmor(5);
		// Slot id 5, the belt, is shown in the left accessory slot, matching BeltClick.
		if (wearedArmor != null)
        {
            WearedAccessoriesLeftBackVisible = false;
            SetImage(WearedAccessoriesLeftImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
            
            SetImageFromResource(WearedAccessoriesLeftClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
        }
        else
        {
            WearedAccessoriesLeftBackVisible = true;
        }

        //Amulet(Item)
		wearedArmor = GetWearedArmor(6);
		// Slot id 6, the amulet, is shown in the right accessory slot, matching AmuletClick.
		if (wearedArmor != null)
        {
            WearedAccessoriesRightBackVisible = false;
            SetImage(WearedAccessoriesRightImageProperty, CoreBase.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
            
            SetImageFromResource(WearedAccessoriesRightClassTypeProperty,
                                        "materialClassBackground/material_background" + (int)wearedArmor.ClassType
                                        );
        }
        else
        {
            WearedAccessoriesRightBackVisible = true;
        }
    }
    #endregion

    #region Items

    /// <summary>
    /// Linear search of the hero's armor list that returns the first item whose SlotId equals the
    /// argument, or null when none does. If two items share a slot id, only the earlier one in the
    /// list is ever shown or opened. It reads UserStatistic.Hero on each call, so both must be set.
    /// </summary>
    private Data.ArmorData GetWearedArmor(int SlotId)
    {
        foreach (Data.ArmorData wearedArmor in this.UserStatistic.Hero.Armors.List)
        {
            if (wearedArmor.SlotId == SlotId)
            {
                return wearedArmor;
            }
        }

        return null;
    }

	/// <summary>
	/// The six click handlers use the same slot ids as LoadItems. A click on an empty slot does
	/// nothing; otherwise the enemy armor panel opens with the worn item and its dictionary entry,
	/// looked up by the item's Id.
	/// </summary>
	public void HelmClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(1);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}
	
	/// <summary>
	/// Chest, slot id 2.
	/// </summary>
	public void ChestClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(2);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}
	
	/// <summary>
	/// Belt, slot id 5.
	/// </summary>
	public void BeltClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(5);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}
	
	/// <summary>
	/// Weapon, slot id 4.
	/// </summary>
	public void WeaponClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(4);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}
	
	/// <summary>
	/// Boots, slot id 3.
	/// </summary>
	public void BootsClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(3);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}

	
	/// <summary>
	/// Amulet, slot id 6.
	/// </summary>
	public void AmuletClick(){
		Data.ArmorData wearedArmor = GetWearedArmor(6);
		if(wearedArmor != null){
			PanelManager.OpenEnemyArmorPanel(wearedArmor,CoreBase.Game.Dictionary.Armors[wearedArmor.Id]);
		}
	}
	#endregion

    /// <summary>
    /// Only logs, and only when the argument is a boxed int; any other object, including null, is
    /// ignored.
    /// </summary>
    public void ItemClicked(object itemIndex)
    {
        if (itemIndex is int)
        {
            CoreBase.LogVerbose(string.Format("Item icon with index {0} clicked", itemIndex));
        }
    }
}
