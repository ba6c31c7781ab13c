/*
 * A resources block listing what one march carries. It copies the foreign march's int counts or
 * the player's own march's long counts into ResourceData entries.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MarchDetailResources : ResourcesListBaseBlock
{
	private readonly MarchBaseData _march;

	protected override List<ResourceData> Resources
	{
		get
		{
			MarchBaseData march = _march;
			// Returns null rather than an empty list when there is no march or the march goes to
			// School; a march with no resource data yields an empty list instead.
			if (march == null || march.Direction == MarchDirection.School)
			{
				return null;
			}
			List<ResourceData> list = new List<ResourceData>();
			if (_march is ForeignMarchData)
			{
				ForeignMarchData foreignMarchData = _march as ForeignMarchData;
				if (foreignMarchData.ResourcesData != null)
				{
					foreach (KeyValuePair<ResourceType, int> resource in foreignMarchData.ResourcesData.Resources)
					{
						list.Add(new ResourceData
						{
							Type = resource.Key,
							Count = resource.Value
						});
					}
				}
			}
			else
			{
				// Every march that is not foreign is treated here as the player's own MarchData.
				MarchData marchData = _march as MarchData;
				if (marchData.Resources != null)
				{
					foreach (KeyValuePair<ResourceType, long> resource2 in marchData.Resources.Resources)
					{
						list.Add(new ResourceData
						{
							Type = resource2.Key,
							Count = resource2.Value
						});
					}
				}
			}
			return list;
		}
	}

	public MarchDetailResources(MarchBaseData march)
		: base(null)
	{
		_march = march;
	}
}
