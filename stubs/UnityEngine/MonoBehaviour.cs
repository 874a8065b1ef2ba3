// Stand-in for the Unity engine's MonoBehaviour (UnityEngine); a plain replacement so the game's scripts run.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        LifeCycle life;
        internal LifeCycle Life { get { return life ?? (life = LifeCycle.For(GetType())); } }

        internal override void OnAwake() { LifeCycle.Call(Life.Awake, this); }

        internal override void OnLive()
        {
            if (!started) Engine.pendingStart.Add(this);
            if (Life.Update != null) Engine.updaters.Add(this);
            if (Life.FixedUpdate != null) Engine.fixedUpdaters.Add(this);
            LifeCycle.Call(Life.OnEnable, this);
        }

        internal override void OnDead()
        {
            if (Life.Update != null) Engine.updaters.Remove(this);
            if (Life.FixedUpdate != null) Engine.fixedUpdaters.Remove(this);
            LifeCycle.Call(Life.OnDisable, this);
        }


        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = LifeCycle.FindNamed(GetType(), methodName, value != null) ?? LifeCycle.FindNamed(GetType(), methodName, true);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.finished = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this) && c.root == routine) c.finished = true;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.finished = true; }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this)) c.finished = true;
        }

        public void Invoke(string methodName, float time)
        {
            // A name with no matching method is skipped silently here. If no method without
            // parameters exists, a one-parameter method is called with null. Unity's Invoke calls
            // only methods without parameters and logs an error when none matches.
            Engine.Schedule(this, methodName, time, () => LifeCycle.CallByName(this, methodName, null));
        }

        public void CancelInvoke() { Engine.CancelTimers(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelTimers(this, methodName); }
        public bool IsInvoking() { return Engine.HasTimer(this, null); }
        public bool IsInvoking(string methodName) { return Engine.HasTimer(this, methodName); }
    }
}
