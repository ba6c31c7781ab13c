/*
 * Asset that lists expression strings to compile ahead of use through ThreadHelper.WaitJob;
 * IsReady is set once all of them are compiled. If the resources asset is missing, a warning is
 * logged and nothing is compiled ahead.
 */
using UnityEngine;

public class PreferableSizeFunctions : ScriptableObject
{
	public string[] Functions;
	/// <summary>
	/// Volatile because it is written inside the job given to ThreadHelper and read elsewhere.
	/// </summary>
	public static volatile bool IsReady;

	public static void CompileFunctions()
	{
		var asset = LoadAsset();
		if (!asset)
		{
			CoreBase.LogWarning("Not PreferableSizeFunctions. Do functions evaluation in RUNTIME");
			return;
			
		};

		var functions = asset.Functions;
		// The array is read into a local before the job is queued, so the job does not touch the
		// asset.
		ThreadHelper.WaitJob(() => Compile(functions), () => CoreBase.LogWarning("Functions compiling done"));
	}

	private static PreferableSizeFunctions LoadAsset()
	{
		return Resources.Load<PreferableSizeFunctions>("PreferableSizeFunctions");
	}

	private static void Compile(string[] functions)
	{
		for (var i = 0; i < functions.Length; ++i)
		{
			var function = functions[i];
			NCalc.Expression.Compile(function, false);
		}
		IsReady = true;
	}
}
