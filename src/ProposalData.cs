/*
 * Timed bank offer: titles, descriptions and banners are parsed once in the constructor, money,
 * price and time fields are read from the JSON on demand, and Time returns the finish time
 * captured during time processing. Proposal matches the offer to the user's bank products by
 * product id to get its USD price.
 */
using Braredex.Vikings.Server.API.Dictionary;
#region

using System;
using System.Collections.Generic;
using Data;
using Server;
using SimpleJson;
using UnityEngine;

#endregion

public class ProposalData : TimerData
{
    /// <summary>
    /// Finish time captured by ProcessTime and returned by Time.
    /// </summary>
    private float _time;

    #region Properties

    public readonly Dictionary<string, string> Titles = new Dictionary<string, string>();
    public readonly Dictionary<int, int> Descriptions = new Dictionary<int, int>();
    public readonly List<ProposalBannerData> Banners = new List<ProposalBannerData>();
    /// <summary>
    /// Starts true and is not changed by this class.
    /// </summary>
    public bool IsValid = true;

    #endregion

    #region ctor

    public ProposalData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
        JSONArray titles = GetJsonNode("ttl").AsArray;
        if (titles != null)
        {
            for (int i = 0; i < titles.Count; i++)
            {
                JSONNode node = titles[i];
                // Language codes are lower-cased so "EN" and "en" share one key; a repeated
                // language keeps the last title.
                string language = node["l"].Value.ToLowerInvariant();
                Titles[language] = node["t"];
            }
        }

        JSONArray descriptions = GetJsonNode("dsc").AsArray;
        if (descriptions != null)
        {
            for (int i = 0; i < descriptions.Count; i++)
            {
                JSONNode node = descriptions[i];
                int id = node["l"].AsInt;
                Descriptions[id] = node["t"].AsInt;
            }
        }
        
        JSONArray banners = GetJsonNode("bnr").AsArray;
        if (banners!=null)
        {
            for (int i = 0; i < banners.Count; i++)
            {
                Banners.Add(new ProposalBannerData(banners[i]));
            }
        }
    }

    #endregion
    
    #region Properties

    public int ProposalId
    {
        get { return GetCachedInt("ppi"); }
    }

    public string ProductId
    {
        get { return GetCachedString("pid"); }
    }

    public ProposalType Type
    {
        get { return (ProposalType)GetCachedInt("tid"); }
    }

    public ProposalIconId IconId
    {
        get { return (ProposalIconId)GetCachedInt("iid"); }
    }

    public float Money
    {
        get { return GetCachedFloat("m"); }
    }

    public float AdditionalMoney
    {
        get {return GetCachedFloat("am"); }
    }

    public float AdditionalPercentage
    {
        // AdditionalPercentage and ProposalPrice both read "p".
        get { return GetCachedFloat("p"); }
    }
    
    
    public float AdditionalPercentageMoney
    {
        get { return GetCachedFloat("pg"); }
    }
    
    public float ProposalPrice
    {
        get { return GetCachedFloat("p"); }
    }
    
    public int OldProductId
    {
        get { return GetCachedInt("oid"); }
    }

    public string ImgUrl
    {
        get { return GetCachedString("i"); }
    }

    public uint InitialTime
    {
        get { return GetCachedUInt("ds"); }
    }

    public DateTime DateStart
    {
        get
        {
            return Helper.UnixTimeToLocal(InitialTime);
        }
    }

    public float FinishTime
    {
        get { return GetCachedFloat("de"); }
    }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }

    public override float Time
    {
        get { return _time; }
    }

    /// <summary>
    /// Finish minus start, truncated to a whole number: ds = 1000 and de = 4600.5 give 3600.
    /// </summary>
    public override float TotalTime
    {
        get { return (int)(FinishTime - InitialTime); }
    }

    /// <summary>
    /// Base money plus extra money, e.g. 100 + 20 = 120.
    /// </summary>
    public float FullMoney
    {
        get
        {
            return Money + AdditionalMoney;
        }
    }

    /// <summary>
    /// Stores the finish time "de" for Time before the base processing runs.
    /// </summary>
    protected override void ProcessTime(DateTime receiveTime)
    {
        _time = FinishTime;
        base.ProcessTime(receiveTime);
    }

    /// <summary>
    /// Takes the first bank product with the same ProductId and parses its USD price with the en-US
    /// culture, so "4.99" reads as 4.99 whatever the device locale; an unparsable price or no match
    /// gives 0.
    /// </summary>
    public float Proposal
    {
        get
        {
            List<ProductData> products = CoreBase.Game.User.BankProduct;
            for (int i = 0; i < products.Count; i++)
            {
                var product = products[i];
                if (product.ProductId == ProductId)
                {
                    float price;
                    float.TryParse(product.ProductPriceUsd, System.Globalization.NumberStyles.Any, new System.Globalization.CultureInfo("en-US"), out price);
                    return price;
                }
            }
            return 0;
        }
    }

    #endregion
}
