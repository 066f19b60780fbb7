// Stand-in for Unity's UnityEngine.MonoBehaviour: Invoke, CancelInvoke, coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartByName(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, value, true);
        Coroutine StartByName(string methodName, object value, bool withArg) =>
            Engine.StartCoroutine(this, Engine.CallByName(this, methodName, value, withArg) as IEnumerator, methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
    }
}
