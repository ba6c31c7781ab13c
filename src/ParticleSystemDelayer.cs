/*
 * Cycles a particle system's emission. Emission stays on for the system's duration, then off for a
 * delay that is either fixed or drawn from the random range; after that the timer resets and
 * emission resumes. With random delay on, each cycle draws a new delay.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemDelayer : MonoBehaviour
{
	[Range(0, 1000)]
	public float delayTime = 0f;
	public bool useRandomDelay = false;
	[Range(0, 1000)]
	public float minRandomTime = 0f;
	[Range(0, 1000)]
	public float maxRandomTime = 0f;

	private float _time = 0f;
	private float _internalDelayTime = 0f;
	private float _durationTime = 0f;
	private ParticleSystem _ps = null;

	void Start ()
	{
		_ps = GetComponent<ParticleSystem>();
		// Duration is read once, so later changes to the system's duration do not affect the
		// cycle.
		_durationTime = _ps.duration;
		if (useRandomDelay)
		{
			_internalDelayTime = UnityEngine.Random.Range(minRandomTime, maxRandomTime);
		}
		else
		{
			_internalDelayTime = delayTime;
		}
	}
	
	void Update ()
	{
		// Example: a duration of 2 and a delay of 3 emit for about 2 seconds, pause until the
		// timer passes 5, then start over.
		if (_time > _durationTime)
		{
			_ps.enableEmission = false;
		}

		if (_time > _durationTime + _internalDelayTime)
		{
			_time = 0f;
			_ps.enableEmission = true;
			if (useRandomDelay)
			{
				_internalDelayTime = UnityEngine.Random.Range(minRandomTime, maxRandomTime);
			}
		}

		_time += Time.deltaTime;
	}
}
