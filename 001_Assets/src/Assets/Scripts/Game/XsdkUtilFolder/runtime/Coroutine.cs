/*
 * Wraps an enumerator so a Unity coroutine can report a result. InternalRoutine steps the inner
 * enumerator, forwards each yield to Unity and remembers the last yielded value of type T. An
 * exception from the inner enumerator ends the loop and is rethrown when Value is read, so read
 * Value after the routine finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoroutineCancelledException : Exception
{
	public CoroutineCancelledException ()	{}
	public CoroutineCancelledException (string message) : base (message)	{}
	public CoroutineCancelledException (string message, Exception inner) : base (message, inner)	{}
}

public class Coroutine<T>
{
	bool isCancelled = false;
	T returnValue;
	Exception e = null;
	public Coroutine coroutine = null;

	public T Value {
		get { if (e != null) throw e; return returnValue; }
	}

	public IEnumerator InternalRoutine (IEnumerator coroutine)
	{
		while (true) {
			if (isCancelled) {
				this.e = new CoroutineCancelledException ();
				yield break;
			}
			try {
				if (!coroutine.MoveNext ())
					break;
			} catch (Exception e) {
				this.e = e;
				break;
			}
			object yielded = coroutine.Current;
			if (yielded != null && yielded is T)
				returnValue = (T)yielded; // the last object yielded is going to be the return value
			yield return coroutine.Current;
		}
	}
}
