/*
 * Builds the help panel on a background prefab that has an inner content panel. It adds a top
 * border, passing -1 as the position argument, and places a vertically stretching help block.
 */
using System;
using UnityEngine;

using ParamsDictionary = System.Collections.Generic.IDictionary<string, object>;
using AwayCallback = System.Action<bool>;

namespace Veltelix
{
	public class HelpPanel : global::HelpPanel
	{
		protected override DynamicControl CreateBackground()
		{
			return AddChild<BackgroundControlWithPanel>(new BackgroundControlWithPanel("AboutGame/BackHelp"));
		}

		protected override void AddTopBorder()
		{
			AddChild<TopBorderControl>(new TopBorderControl(true), -1);
		}

		protected override void AddInfoBlock(DynamicControl bg)
		{
			// The help block goes inside the background, and its height flexes.
			var block = bg.AddChild<HelpBlock>(new HelpBlock());
			block.IsFlexibleHeight = true;
		}
	}
}
