/*
 * The constructor subscribes to the server's craft channel, so CoreBase.Server must exist before
 * the manager is made. Each handler first changes the user's collections and only then raises its
 * own event, so listeners always read the updated store. Material and jewel pushes raise one event
 * per push; armour and craft pushes raise one per entry. The two queue handlers share UpdateQueue,
 * which starts and stops entry timers in step with the dictionaries. Requests send the current
 * city's id, except CraftArmor, which takes the city from its caller.
 */
using System;
using System.Collections.Generic;
using Data;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Mirrors the server's crafting pushes into the user's materials, jewels, armour and the two craft
/// queues (armour and jewels, both timed), re-raises them for the screens, and sends the crafting
/// requests for the current city.
/// </summary>
public class CraftManager : BaseManager
{
    /// <summary>
    /// Raised once per push, after the whole list has been applied.
    /// </summary>
    public event EmptyHandler MaterialChanged;
    public event EmptyHandler JewelChanged;
    /// <summary>The jewel data of an add push, as the server sent it.</summary>
    public event ParameterHandler<JewelData> JewelAdded;
    /// <summary>
    /// Raised once per armour. It carries the entry now in the store for Update, and the pushed
    /// armour for Add and Remove.
    /// </summary>
    public event UpdateHandler<ArmorData> ArmorChanged;
    /// <summary>
    /// Raised instead of ArmorChanged when the whole armour store is replaced.
    /// </summary>
    public event EmptyHandler ArmorsReseted;
    /// <summary>Queue key of the armour craft that changed.</summary>
    public event UpdateHandler<string> CraftChanged;
    /// <summary>Queue key of the jewel craft that changed.</summary>
    public event UpdateHandler<string> JewelCraftChanged;

    public CraftManager()
    {
        CoreBase.Server.Craft.MaterialChanged += MaterialChangedHandler;
        CoreBase.Server.Craft.JewelChanged += JewelChangedHandler;
        CoreBase.Server.Craft.ArmorChanged += ArmorChangedHandler;
        CoreBase.Server.Craft.ArmorReseted += ArmorResetedHandler;
        CoreBase.Server.Craft.CraftChanged += CraftChangedHandler;
        CoreBase.Server.Craft.JewelCraftChanged += JewelCraftChangedHandler;
    }

    #region Requests

    /// <summary>
    /// The obtain type is always CombineForResources. The server call takes the count before the
    /// material id.
    /// </summary>
    public void CraftMaterial(int materialId, MaterialClassType classType, int count)
    {
        CoreBase.Server.Craft.CraftMaterial(User.CurrentCityId, count, materialId, classType, ObtainType.CombineForResources);
    }

    public void CombineJewel(int jewelId, ObtainType obtainType, MaterialClassType classType)
    {
        // Forwards the caller's obtain type and class unchanged.
        CoreBase.Server.Craft.CombineJewel(User.CurrentCityId, jewelId, obtainType, classType);
    }

    public void CraftArmor(int armorId, int cityId, ObtainType obtainType, JSONArray materials)
    {
        // The materials go to the server exactly as the caller built them.
        CoreBase.Server.Craft.CraftArmor(cityId, armorId, obtainType, materials);
    }

    #endregion

    #region Handlers

    /// <summary>
    /// Add and Update merge into the stored material, Remove drops it, Refresh replaces them all.
    /// </summary>
    private void MaterialChangedHandler(UpdateTypes type, MaterialEventData data)
    {
        // The default branch covers Add, Update and Refresh. An existing material is merged in
        // place, so objects held elsewhere stay current; a new one is stored as pushed. For
        // example, a store of {1, 2} and a Refresh push of [2, 3] give {2, 3}. Material 2 is now
        // the pushed object, because the store was cleared first.
        Dictionary<int, MaterialData> materials = User.Materials;
        if (type == UpdateTypes.Refresh)
        {
            materials.Clear();
        }

        foreach (MaterialData material in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Remove:
                    materials.Remove(material.MaterialId);
                    break;

                default:
                    if (materials.ContainsKey(material.MaterialId))
                    {
                        materials[material.MaterialId].Update(material);
                    }
                    else
                    {
                        materials[material.MaterialId] = material;
                    }
                    break;
            }
        }

        if (MaterialChanged != null)
        {
            MaterialChanged();
        }
    }

    private void JewelChangedHandler(UpdateTypes type, JewelEventData data)
    {
        // Jewels are keyed by their Type, not by an id. Add and Update merge or insert, and Remove
        // drops the jewel. Any other update type leaves the store unchanged but still raises
        // JewelChanged.
        Dictionary<int, JewelData> jewels = User.Jewels;

        foreach (JewelData jewel in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (jewels.ContainsKey(jewel.Type))
                    {
                        jewels[jewel.Type].Update(jewel);
                    }
                    else
                    {
                        jewels[jewel.Type] = jewel;
                    }
                    break;

                case UpdateTypes.Remove:
                    jewels.Remove(jewel.Type);
                    break;
            }
        }

        if (JewelChanged != null)
        {
            JewelChanged();
        }

        // JewelAdded follows JewelChanged and fires once per pushed jewel, only for Add.
        if (type == UpdateTypes.Add && JewelAdded != null)
        {
            foreach (JewelData jewel in data.List)
            {
                JewelAdded(jewel);
            }
        }
    }

    private void ArmorChangedHandler(UpdateTypes type, ArrayData<ArmorData> data)
    {
        // Add replaces the stored armour outright, without merging. Update merges into the stored
        // armour, or inserts the pushed one if none is stored. Remove drops it. Any other update
        // type changes nothing but still raises ArmorChanged with the pushed armour.
        Dictionary<int, ArmorData> armors = User.Armor;

        foreach (ArmorData armor in data.List)
        {
            ArmorData stored = armor;
            switch (type)
            {
                case UpdateTypes.Add:
                    armors[armor.Key] = armor;
                    break;

                case UpdateTypes.Update:
                    // TryGetValue sets stored to null when the key is missing, so the else branch
                    // must assign it again before the event is raised.
                    if (armors.TryGetValue(armor.Key, out stored))
                    {
                        stored.Update(armor);
                    }
                    else
                    {
                        armors[armor.Key] = stored = armor;
                    }
                    break;

                case UpdateTypes.Remove:
                    armors.Remove(armor.Key);
                    stored = armor;
                    break;
            }

            if (ArmorChanged != null)
            {
                ArmorChanged(type, stored);
            }
        }
    }

    /// <summary>
    /// A reset carries the whole armour store.
    /// </summary>
    private void ArmorResetedHandler(ArrayData<ArmorData> data)
    {
        // A reset raises no ArmorChanged. It raises only ArmorsReseted, once the store holds
        // exactly the pushed armours.
        User.Armor.Clear();
        foreach (ArmorData armor in data.List)
        {
            User.Armor[armor.Key] = armor;
        }

        if (ArmorsReseted != null)
        {
            ArmorsReseted();
        }
    }

    private void CraftChangedHandler(UpdateTypes type, CraftEventData data)
    {
        foreach (CraftData craft in data.List)
        {
            // The queue is updated before the event, so listeners such as CraftContent see the new
            // count.
            UpdateQueue(User.CraftQueue, type, craft.Key, craft);
            if (CraftChanged != null)
            {
                CraftChanged(type, craft.Key);
            }
        }
    }

    private void JewelCraftChangedHandler(UpdateTypes type, JewelCraftEventData data)
    {
        foreach (JewelCraftData craft in data.List)
        {
            // The jewel craft queue follows the same order: queue first, event second.
            UpdateQueue(User.JewelCraftQueue, type, craft.Key, craft);
            if (JewelCraftChanged != null)
            {
                JewelCraftChanged(type, craft.Key);
            }
        }
    }

    /// <summary>
    /// Queue entries carry timers: Add registers the incoming entry, Remove stops the stored one.
    /// </summary>
    private static void UpdateQueue<T>(Dictionary<string, T> queue, UpdateTypes type, string key, T entry) where T : TimerData
    {
        // Add on a key already queued stops the old entry's timer before the new one starts, so
        // one key never runs two timers. Update merges only into an entry already present and
        // ignores unknown keys. Remove on a missing key does nothing, and other update types
        // change nothing.
        switch (type)
        {
            case UpdateTypes.Add:
                if (queue.ContainsKey(key))
                {
                    RemoveTimer(queue[key]);
                }
                AddTimer(entry);
                queue[key] = entry;
                break;

            case UpdateTypes.Update:
                if (queue.ContainsKey(key))
                {
                    queue[key].Update(entry);
                }
                break;

            case UpdateTypes.Remove:
                if (queue.ContainsKey(key))
                {
                    RemoveTimer(queue[key]);
                    queue.Remove(key);
                }
                break;
        }
    }

    #endregion
}
