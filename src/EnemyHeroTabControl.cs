/*
 * A hero tab for another player: a flexible background control that holds top spacing and then a
 * hero control built from the given user statistic.
 */
using UnityEngine;

public class EnemyHeroTabControl : DynamicControl
{
	public Data.UserStatistic UserStatistic;
	
	public EnemyHeroTabControl(Data.UserStatistic userStatistic)
		: base("EmptyControlWithBackground")
	{
        IsFlexibleWidth = IsFlexibleHeight = true;
		UserStatistic = userStatistic;
	}

    protected override void CreateControls()
    {
        base.CreateControls();
		AddTopContol();
        // The statistic is passed to the IoC resolver as the constructor argument array.
        AddChild(IoCSetup.Resolve<EnemyPlayerHeroControl>(new object[]{UserStatistic}));
    }
	
	protected virtual void AddTopContol()
	{ 
		AddChild(new VBorderSpacingControl(16));
	}

	protected virtual void AddBottomSpacing()
	{ 
		AddChild(new VBorderSpacingControl(9));
	}
}
