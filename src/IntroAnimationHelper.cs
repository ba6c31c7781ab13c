/*
 * Plays every state of the Target Animation in turn, ordered by clip name, by sampling each one by
 * hand every frame instead of letting Animation play them. OnEnable collects the clips, disables
 * their states and selects the first one. Update advances time, samples the current clip and
 * switches to the next once its length is passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IntroAnimationHelper : MonoBehaviour
{
	public Animation Target;

	private List<AnimationClip> _clips = new List<AnimationClip>();
	private int _clipIndex = 0;
	private AnimationState _currentState;
	private bool play = true;

	private float _currentTime = 0f;

	void OnEnable()
	{
		if (Target == null)
			return;
		_clips.Clear();
		foreach (AnimationState state in Target)
		{
			_clips.Add(state.clip);
			// Disabled states add nothing when Sample runs, so only the state Update enables for
			// the moment of sampling poses the target.
			state.enabled = false;
		}
		_clips.Sort((st1, st2) => string.Compare(st1.name, st2.name));
		Target.playAutomatically = false;
		Target.enabled = true;
		// Starting at -1 lets the SetNextClip call below land on index 0.
		_clipIndex = -1;
		play = true;
		SetNextClip();
	}

	private void SetNextClip()
	{
		if (Target == null)
			return;
		_clipIndex++;
		if (_clipIndex >= _clips.Count)
		{
			play = false;
			return;
		}
		_currentTime = 0f;
		_currentState = Target[_clips[_clipIndex].name];
	}

	void Update()
	{
		if (Target == null || _currentState == null)
			return;
		if (!play)
			return;
		_currentTime += Time.deltaTime;
		// A new clip is sampled at time 0 in the same frame. After the last clip, play turns off
		// but this frame still samples that clip past its length, and later frames return early.
		if (_currentTime > _currentState.length)
			SetNextClip();
		_currentState.enabled = true;
		_currentState.weight = 1f;
		_currentState.time = _currentTime;
		Target.Sample();
		_currentState.enabled = false;
	}
}
