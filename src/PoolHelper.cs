/*
 * Object pool with two queues. Push only queues into a temporary queue and starts one Worker
 * coroutine on CoreBase.Instance. A frame later, that coroutine moves those objects into the main
 * pool through onPush until the pool holds size entries, and passes the rest to onDestroy. Pop
 * takes a pending object as it is first, then a pooled one after onPop, then a new one from
 * onCreate, and otherwise returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolHelper<T> where T:class
{
	private Queue<T> _mainPool = new Queue<T>();
	private Queue<T> _tempPool = new Queue<T>();
	private Action<T> _onPush;
	private Action<T> _onPop;
	private Func<T> _onCreate;
	private Action<T> _onDestroy;
	private int _poolSize;

	private Coroutine _workerCoroutine;

	public PoolHelper(Action<T> onPush, Action<T> onPop, Func<T> onCreate, Action<T> onDestroy, int size)
	{
		_onPush = onPush;
		_onPop = onPop;
		_onCreate = onCreate;
		_onDestroy = onDestroy;
		_poolSize = size;
	}

	public void PushAndNull(ref T obj)
	{
		if (obj != null)
			Push(obj);

		obj = null;
	}

	public void Push(T obj)
	{
		_tempPool.Enqueue(obj);
		// Only one worker runs at a time. With no CoreBase.Instance, the object waits in the
		// temporary queue until a later Push starts a worker or Pop takes it back.
		if (_workerCoroutine == null && CoreBase.Instance != null)
			_workerCoroutine = CoreBase.Instance.StartCoroutine(Worker());
	}

	public T Pop()
	{
		// Pending objects never went through onPush, so they are returned without onPop.
		if (_tempPool.Count > 0)
			return _tempPool.Dequeue();
		if (_mainPool.Count > 0)
		{
			var elem = _mainPool.Dequeue();
			if (_onPop != null)
				_onPop(elem);
			return elem;
		}
		if (_onCreate != null)
			return _onCreate();
		return null;
	}

	public void Clear()
	{
		// Without onDestroy the queues are just emptied; with it, every queued object, pending or
		// pooled, is handed to it.
		if (_onDestroy == null)
		{
			_tempPool.Clear();
			_mainPool.Clear();
		}

		while (_tempPool.Count > 0)
		{
			var elem = _tempPool.Dequeue();
			if (_onDestroy != null)
				_onDestroy(elem);
		}

		while (_mainPool.Count > 0)
		{
			var elem = _mainPool.Dequeue();
			if (_onDestroy != null)
				_onDestroy(elem);
		}
	}

	public void Prepare(int count)
	{
		if (_onCreate == null)
			return;
		// Creates min(count, size) objects per call, counting from zero regardless of what the
		// main pool already holds.
		for (var i = 0; i < count && i < _poolSize; ++i)
		{
			var elem = _onCreate();
			if (_onPush != null)
				_onPush(elem);
			_mainPool.Enqueue(elem);
		}
	}

	public IEnumerator Worker()
	{
		// The one-frame wait lets objects pushed and popped within the same frame skip the onPush
		// and onPop round trip.
		yield return null;

		while (_tempPool.Count > 0)
		{
			if (_mainPool.Count < _poolSize)
			{
				var elem = _tempPool.Dequeue();
				if (_onPush != null)
					_onPush(elem);
				_mainPool.Enqueue(elem);
			}
			else
			{
				var elem = _tempPool.Dequeue();
				if (_onDestroy != null)
					_onDestroy(elem);
			}
		}

		// Clearing the handle lets the next Push start a new worker.
		_workerCoroutine = null;
	}
}
