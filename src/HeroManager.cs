using System;
using System.Collections.Generic;
using System.Text;
using Data;
using Braredex.Vikings.Server.API;

/// <summary>
/// Keeps each city's hero (CityData.Hero) in step with the server's hero pushes. After storing a
/// push it raises one event for each part that changed (level, xp, armour, spell power, phantom,
/// sets, set points), then HeroChanged with the city id.
/// </summary>
public class HeroManager : BaseManager
{
    /// <summary>City id of the hero that changed.</summary>
    public event ParameterHandler<int> HeroChanged;
    /// <summary>The level before the change, raised only when a known hero's level changes.</summary>
    public event ParameterHandler<int> HeroLevelChanged;
    /// <summary>City id and the armour the hero now wears.</summary>
    public event Parameter2Handler<int, List<ArmorData>> HeroArmorChanged;
    public event EmptyHandler HeroSpellPowerChanged;
    public event EmptyHandler HeroXpChanged;
    public event EmptyHandler FantomChanged;
    /// <summary>Set ids added, updated or removed.</summary>
    public event UpdateHandler<List<int>> HeroSetChanged;
    public event EmptyHandler HeroSetPointsChanged;

    public HeroManager()
    {
        CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, HeroEventData data)
    {
        CityData city = GetCity(data.CityId);
        HeroData hero = city.Hero;

        if (hero == null)
        {
            // The first hero of a city is taken as it is: there is nothing to compare it with.
            city.Hero = data.Hero;
            if (HeroChanged != null)
            {
                HeroChanged(data.CityId);
            }
            return;
        }

        int level = hero.Level;
        float xp = hero.Xp;
        int spellPower = hero.SpellPower;
        int spellPowerMax = hero.SpellPowerMax;
        string fantom = hero.FantomId + ":" + (int)hero.FantomState + ":" + hero.FantomExpiredTime;
        string armors = ArmorsString(hero.Armors);
        Dictionary<int, string> sets = SetsStrings(hero);
        float setsPoints = hero.SetsPoints;

        hero.Update(data.Hero);

        if (hero.Level != level && HeroLevelChanged != null)
        {
            HeroLevelChanged(level);
        }
        if (hero.Xp != xp && HeroXpChanged != null)
        {
            HeroXpChanged();
        }
        if (ArmorsString(hero.Armors) != armors && HeroArmorChanged != null)
        {
            HeroArmorChanged(data.CityId, hero.Armors != null ? hero.Armors.List : new List<ArmorData>());
        }
        if ((hero.SpellPower != spellPower || hero.SpellPowerMax != spellPowerMax) && HeroSpellPowerChanged != null)
        {
            HeroSpellPowerChanged();
        }
        if (hero.FantomId + ":" + (int)hero.FantomState + ":" + hero.FantomExpiredTime != fantom && FantomChanged != null)
        {
            FantomChanged();
        }
        RaiseSetChanges(sets, SetsStrings(hero));
        if (hero.SetsPoints != setsPoints && HeroSetPointsChanged != null)
        {
            HeroSetPointsChanged();
        }

        if (HeroChanged != null)
        {
            HeroChanged(data.CityId);
        }
    }

    /// <summary>
    /// Compares the sets before and after a push and raises HeroSetChanged once for the added ids,
    /// once for the changed ones and once for the removed ones.
    /// </summary>
    private void RaiseSetChanges(Dictionary<int, string> before, Dictionary<int, string> after)
    {
        List<int> added = new List<int>();
        List<int> updated = new List<int>();
        List<int> removed = new List<int>();

        foreach (KeyValuePair<int, string> set in after)
        {
            string old;
            if (!before.TryGetValue(set.Key, out old))
            {
                added.Add(set.Key);
            }
            else if (old != set.Value)
            {
                updated.Add(set.Key);
            }
        }
        foreach (int id in before.Keys)
        {
            if (!after.ContainsKey(id))
            {
                removed.Add(id);
            }
        }

        if (HeroSetChanged == null)
        {
            return;
        }
        if (added.Count > 0)
        {
            HeroSetChanged(UpdateTypes.Add, added);
        }
        if (updated.Count > 0)
        {
            HeroSetChanged(UpdateTypes.Update, updated);
        }
        if (removed.Count > 0)
        {
            HeroSetChanged(UpdateTypes.Remove, removed);
        }
    }

    private static string ArmorsString(ArrayData<ArmorData> armors)
    {
        if (armors == null)
        {
            return string.Empty;
        }
        StringBuilder text = new StringBuilder();
        foreach (ArmorData armor in armors.List)
        {
            text.Append(armor.GetData()).Append('|');
        }
        return text.ToString();
    }

    private static Dictionary<int, string> SetsStrings(HeroData hero)
    {
        Dictionary<int, string> sets = new Dictionary<int, string>();
        foreach (KeyValuePair<int, HeroSetData> set in hero.Sets)
        {
            sets[set.Key] = set.Value.GetData();
        }
        return sets;
    }
}
