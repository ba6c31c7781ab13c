/*
 * Search-filter models sharing a title and an id: level ranges that point back to their group,
 * groups that list their ranges, and sets of location types. All values are set only in the
 * constructors.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class LocationLevelsModel : SearchModel
{
	/// <summary>
	/// The group reference lets a level range reach its siblings through LevelsGroup.Levels.
	/// </summary>
	public LocationLevelsModel(int minLevel, int maxLevel, string title, LocationsLevelsGroupsModel group, int id) : base(title, id)
	{
		MinLevel = minLevel;
		MaxLevel = maxLevel;
		LevelsGroup = group;
	}

	public int MinLevel { get; private set; }

	public int MaxLevel { get; private set; }

	public LocationsLevelsGroupsModel LevelsGroup { get; private set; }
}

public class LocationTypesModel : SearchModel
{
	public LocationTypesModel(string title, List<LocationType> locations, int id): base(title, id)
	{
		Locations = locations;
	}

	public List<LocationType> Locations { get; private set; }
}

public class LocationsLevelsGroupsModel : SearchModel
{
	public LocationsLevelsGroupsModel(List<LocationLevelsModel> levels, string title, int id): base(title, id)
	{
		Levels = levels;
	}

	public List<LocationLevelsModel> Levels { get; private set; }
}

public class SearchModel
{
	public SearchModel(string title, int id)
	{
		Title = title;
		Id = id;
	}

	public string Title { get; private set; }

	public int Id { get; private set; }
}
