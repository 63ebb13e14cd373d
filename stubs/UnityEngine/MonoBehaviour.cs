// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not shipped): scripts with messages run by Engine, coroutines and Invoke.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.FirstOrDefault(c => c.owner == this && c.root == routine)?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this).ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
    }
}
