/*
 * Starts the wrapped routine on the given behaviour and returns the wrapper, whose Value gives the
 * last T yielded.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExt
{
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        var coroutineWrapper = new Coroutine<T>();
        coroutineWrapper.coroutine = obj.StartCoroutine(coroutineWrapper.InternalRoutine(coroutine));
        return coroutineWrapper;
    }
}
