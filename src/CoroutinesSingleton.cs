/*
 * Keeps one scene object that runs coroutines and delayed calls for code that cannot start
 * coroutines itself, such as ScriptableObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutinesSingleton : MonoBehaviour
{
    public static CoroutinesSingleton Instance;

    private void Awake()
    {
        // The first instance to wake is kept, and any later copy destroys its whole GameObject.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public void Coroutine(Func<IEnumerator> coroutine)
    {
        StartCoroutine(coroutine());
    }

    public void InvokeMethod(Action method, float delay)
    {
        StartCoroutine(MethodDelay(method, delay));
    }

    private IEnumerator MethodDelay(Action method, float delay)
    {
        // WaitForSeconds uses scaled time, so a zero timeScale holds the call back.
        yield return new WaitForSeconds(delay);
        method();
    }
}
