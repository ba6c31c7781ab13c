/*
 * Places an arrow from a bound bool. True puts it at leftToRightPos with x scale 1. False puts it
 * at rightToLeftPos, mirrored with x scale -1.
 */
using EZData;
using UnityEngine;

public class ProgressArrowEffectBinding : NguiBooleanBinding
{
	public Vector3 leftToRightPos;
	public Vector3 rightToLeftPos;

	protected override void ApplyNewValue(bool newValue)
	{
		transform.localPosition = newValue ? leftToRightPos : rightToLeftPos;
		transform.localScale = new Vector3(newValue ? 1 : -1, 1, 1);

	}
}
