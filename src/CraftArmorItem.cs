/*
 * Builds the list of material slots an armor recipe needs and marks each slot as covered or not by
 * the user's owned materials. It then hands that state to an InformationBlock child that is
 * created on demand. UpdateItem rebuilds the slots: for each required unit it picks the highest
 * owned class not yet assigned, and it tracks per-class use and whether every slot is covered.
 * Create and Remove build and drop the child, and UpdateItem recreates it when it already exists
 * so it receives the fresh counts.
 */
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class CraftArmorItem : DynamicControl
{
	private InformationBlock _informationBlock;

	public int Level;

	protected readonly DictionaryInfo.Armor _armor;

	protected int _materialsCount;

	public bool AllMaterialsEnabled = true;

	private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

	private readonly Dictionary<int, CraftArmorItemMaterial> _craftArmorItem = new Dictionary<int, CraftArmorItemMaterial>();

	private CraftHintControl _hint;

	/// <summary>
	/// Height grows by 40 per material boost and 40 per slot: with 2 boosts and 3 slots it is 311 +
	/// 80 + 120 + 10 = 521.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			return new Point(738, 311 + this._armor.MaterialBoosts.Count * 40 + this._materialsCount * 40 + 10, 0);
		}
	}

	public CraftArmorItem(DictionaryInfo.Armor armor, CraftHintControl hint) : base(null)
	{
		this._hint = hint;
		this._armor = armor;
		this.Level = this._armor.MinHeroLevel;
		// Slots are computed before any child exists, so PreferableSize already counts them.
		this.UpdateItem();
	}

	public void Create()
	{
		if (this._informationBlock != null)
		{
			return;
		}
		// AllMaterialsEnabled and _materialsCount are passed as boxed values, so the block gets a
		// snapshot of them, while the two dictionaries are passed by reference.
		this._informationBlock = IoCSetup.Resolve<InformationBlock>(new object[]
		{
			this._armor,
			this.AllMaterialsEnabled,
			this._enabledMaterials,
			this._craftArmorItem,
			this._materialsCount,
			this._hint
		});
		base.AddChild<InformationBlock>(this._informationBlock, -1);
		base.Update();
	}

	public void Remove()
	{
		if (this._informationBlock == null)
		{
			return;
		}
		this._informationBlock.Clean();
		this._informationBlock = null;
	}

	public void UpdateItem()
	{
		// Old slot controls are cleaned before the dictionary is emptied, and from here on slot
		// keys restart at 0.
		foreach (KeyValuePair<int, CraftArmorItemMaterial> pair in this._craftArmorItem)
		{
			pair.Value.Clean();
		}
		this._materialsCount = 0;
		this.AllMaterialsEnabled = true;
		this._enabledMaterials.Clear();
		this._craftArmorItem.Clear();
		Dictionary<int, DictionaryInfo.MaterialSimplePrice> materialSimplePrices = this._armor.MaterialSimplePrices;
		Dictionary<int, Data.MaterialData> materials = CoreBase.Game.User.Materials;
		foreach (KeyValuePair<int, DictionaryInfo.MaterialSimplePrice> price in materialSimplePrices)
		{
			if (materials.ContainsKey(price.Value.MaterialId))
			{
				// Each unit of the price gets its own slot, so a price of 3 yields three slots.
				for (int i = 0; i < price.Value.Value; i++)
				{
					// GetMaxQualityMaterial counts the slots already filled in this pass, so
					// repeated calls step down through the owned classes.
					MaterialClassType maxQualityMaterial = this.GetMaxQualityMaterial(materials[price.Value.MaterialId]);
					if (maxQualityMaterial != MaterialClassType.Undefined)
					{
						this.AddMaterial(true, price.Value.MaterialId, CoreBase.Game.Dictionary.Materials[price.Value.MaterialId].Icon, maxQualityMaterial);
						if (!this._enabledMaterials.ContainsKey(maxQualityMaterial))
						{
							this._enabledMaterials.Add(maxQualityMaterial, 1);
						}
						else
						{
							this._enabledMaterials[maxQualityMaterial]++;
						}
					}
					else
					{
						this.AddMaterial(false, price.Value.MaterialId, CoreBase.Game.Dictionary.Materials[price.Value.MaterialId].Icon, MaterialClassType.Undefined);
					}
				}
			}
			else
			{
				// A material the user doesn't own at all yields only disabled, classless slots.
				for (int j = 0; j < price.Value.Value; j++)
				{
					this.AddMaterial(false, price.Value.MaterialId, CoreBase.Game.Dictionary.Materials[price.Value.MaterialId].Icon, MaterialClassType.Undefined);
				}
			}
		}
		// Recreating the block is the only way it sees the new count and flag values.
		if (this._informationBlock != null)
		{
			this.Remove();
			this.Create();
		}
	}

	/// <summary>
	/// Slots are keyed by _materialsCount, so keys run 0, 1, 2 in the order added, and any disabled
	/// slot clears AllMaterialsEnabled.
	/// </summary>
	private void AddMaterial(bool enabled, int id, string icon, MaterialClassType classType)
	{
		if (this._craftArmorItem.ContainsKey(this._materialsCount))
		{
			this._craftArmorItem[this._materialsCount].UpdateMaterial(Language.Materials.Name[id], enabled, icon, id, classType);
		}
		else
		{
			CraftArmorItemMaterial value = new CraftArmorItemMaterial(Language.Materials.Name[id], enabled, icon, id, classType);
			this._craftArmorItem.Add(this._materialsCount, value);
		}
		if (!enabled)
		{
			this.AllMaterialsEnabled = false;
		}
		this._materialsCount++;
	}

	/// <summary>
	/// Returns the highest class whose owned count still exceeds the slots already given that class
	/// for this material, or Undefined when all are used up. For example, owning one each of two
	/// classes with three units needed gives the higher class, then the lower one, then Undefined
	/// for a disabled third slot.
	/// </summary>
	private MaterialClassType GetMaxQualityMaterial(Data.MaterialData data)
	{
		MaterialClassType materialClassType = MaterialClassType.Undefined;
		foreach (KeyValuePair<MaterialClassType, int> classPair in data.Classes)
		{
			int usedCount = 0;
			foreach (KeyValuePair<int, CraftArmorItemMaterial> item in this._craftArmorItem)
			{
				if (item.Value.ClassType == classPair.Key && item.Value.MaterialId == data.MaterialId)
				{
					usedCount++;
				}
			}
			if (classPair.Key > materialClassType && usedCount < classPair.Value)
			{
				materialClassType = classPair.Key;
			}
		}
		return materialClassType;
	}
}
