/*
 * Parses crest definitions from JSON nodes. Colors, forms and icons each read an integer id and an
 * asset string, and a color also builds a lookup of its nested forms keyed by form id.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
public class CrestColor : ICrest
{
    public enum ContainerType
    {
        Icons,
        Forms,
        Colors
    }

    public readonly Dictionary<int, CrestForm> Forms = new Dictionary<int, CrestForm>();

    public CrestColor(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["color"];
        JSONArray forms = json["forms"].AsArray;
        foreach (JSONNode form in forms)
        {
            CrestForm crestForm = new CrestForm(form);
            // Dictionary.Add throws ArgumentException when two forms under one color share an id,
            // so form ids must be unique within each color.
            Forms.Add(crestForm.Id, crestForm);
        }
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
public class CrestForm : ICrest
{
    public CrestForm(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
public class CrestIcon : ICrest
{
    public CrestIcon(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
