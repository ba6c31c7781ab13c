/*
 * Engineering works gift, with all fields read once in the constructor. These are the timer id,
 * start time, duration, present id, captions, descriptions and presents.
 */
using System;
using Data;
using SimpleJson;

public class EngineeringWorksGiftData : BaseData
{
    public EngineeringWorksGiftData(JSONNode data) : base(data)
    {
        TimerId = GetCachedInt("tid");
        // "t" is unsigned Unix seconds, converted to a local DateTime.
        TimeToStart = Helper.UnixTimeToLocal(GetCachedUInt("t"));
        Duration = GetCachedInt("d");
        PresentId = GetCachedInt("pid");
        // Captions and descriptions use CaptionData2 lists, while presents are PresentData.
        Captions = GetCached<ArrayData<CaptionData2>>("cap");
        Presents = GetCached<ArrayData<PresentData>>("prs");
        Descriptions = GetCached<ArrayData<CaptionData2>>("dsc");
    }

    public int TimerId
    { get; private set; }

    public DateTime TimeToStart
    { get; private set; }

    public int Duration
    { get; private set; }

    public int PresentId
    { get; private set; }

    public ArrayData<CaptionData2> Captions
    { get; private set; }

    public ArrayData<CaptionData2> Descriptions
    { get; private set; }

    public ArrayData<PresentData> Presents
    { get; private set; }
}
