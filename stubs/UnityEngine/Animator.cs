// Stand-in for the Unity engine's Animator (UnityEngine): there are no clips, but the host can attach animation events
// (AddEvent, host-facing) that send a message to the object some time after a state is played or a trigger is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class AnimEvent
        {
            public string key;
            public int hash;
            public string method;
            public float seconds;
        }

        sealed class Pending
        {
            public AnimEvent ev;
            public float left;
        }

        public float speed = 1f;
        List<AnimEvent> events = new List<AnimEvent>();
        [System.NonSerialized] List<Pending> pending = new List<Pending>();

        // Host-facing: when stateOrTrigger is played or set while enabled, methodName is sent to this object after `seconds` scaled by speed.
        public void AddEvent(string stateOrTrigger, string methodName, float seconds = 0.1f)
        {
            events.Add(new AnimEvent { key = stateOrTrigger, hash = StringToHash(stateOrTrigger), method = methodName, seconds = seconds });
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        // Playing a state replaces the current one, so its pending events are dropped.
        public void Play(string stateName) { Play(StringToHash(stateName)); }
        public void Play(int stateNameHash) { pending.Clear(); Fire(stateNameHash); }

        public void SetTrigger(string name) { Fire(StringToHash(name)); }
        public void SetTrigger(int id) { Fire(id); }

        public void Rebind() { pending.Clear(); }

        void Fire(int hash)
        {
            if (!live) return;
            foreach (AnimEvent e in events)
                if (e.hash == hash) pending.Add(new Pending { ev = e, left = e.seconds });
            if (pending.Count > 0 && !Engine.animating.Contains(this)) Engine.animating.Add(this);
        }

        internal static void Tick(float dt)
        {
            foreach (Animator a in Engine.animating.ToArray())
            {
                if (a.destroyed || a.pending.Count == 0) { Engine.animating.Remove(a); continue; }
                if (!a.live) continue;
                foreach (Pending p in a.pending.ToArray())
                {
                    p.left -= dt * a.speed;
                    if (p.left > 1e-6f || !a.pending.Contains(p)) continue;
                    a.pending.Remove(p);
                    a.gameObject.SendMessage(p.ev.method);
                    if (a.destroyed || !a.live) break;
                }
            }
        }
    }
}
