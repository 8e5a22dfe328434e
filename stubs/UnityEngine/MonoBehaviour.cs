// Stand-in for Unity's MonoBehaviour: script messages (found by Engine), coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn, deferred; // isOn: OnEnable sent and no OnDisable since

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) => Engine.StartCo(this, Engine.Routine(this, methodName, value), methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCo(this, c => c.root == routine);
        public void StopCoroutine(string methodName) => Engine.StopCo(this, c => c.method == methodName);
        public void StopCoroutine(Coroutine routine) => Engine.StopCo(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopCo(this, c => true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
