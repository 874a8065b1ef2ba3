// Stand-in for Lean Touch's LeanSelectable and LeanSelectableBehaviour (Lean.Touch); a plain replacement for selecting objects by touch.
using UnityEngine;

namespace Lean.Touch
{
    /// <summary>Makes its object selectable; one object is selected at a time.</summary>
    public class LeanSelectable : MonoBehaviour
    {
        /// <summary>The selectable selected now, or null (host-facing).</summary>
        public static LeanSelectable Current { get; private set; }

        public bool IsSelected { get; private set; }

        internal LeanFinger SelectingFinger { get; private set; }

        /// <summary>Selects this object with finger (the one selected before is deselected first); the behaviours get OnSelect.</summary>
        public void Select(LeanFinger finger)
        {
            if (Current != null && Current != this) Current.Deselect();
            IsSelected = true;
            SelectingFinger = finger;
            Current = this;
            foreach (LeanSelectableBehaviour behaviour in Behaviours()) behaviour.CallSelect(finger);
        }

        /// <summary>The finger that selected this object went up: the behaviours get OnSelectUp.</summary>
        internal void SelectUp(LeanFinger finger)
        {
            if (!IsSelected || SelectingFinger != finger) return;
            SelectingFinger = null;
            foreach (LeanSelectableBehaviour behaviour in Behaviours()) behaviour.CallSelectUp(finger);
        }

        public void Deselect()
        {
            if (!IsSelected) return;
            IsSelected = false;
            SelectingFinger = null;
            if (Current == this) Current = null;
            foreach (LeanSelectableBehaviour behaviour in Behaviours()) behaviour.CallDeselect();
        }

        private LeanSelectableBehaviour[] Behaviours()
        {
            // Like Lean Touch, only enabled behaviours on active objects listen.
            LeanSelectableBehaviour[] all = GetComponents<LeanSelectableBehaviour>();
            return System.Array.FindAll(all, b => b != null && b.enabled && b.gameObject.activeInHierarchy);
        }
    }

    /// <summary>Base for behaviours that react to their object's LeanSelectable.</summary>
    public abstract class LeanSelectableBehaviour : MonoBehaviour
    {
        private LeanSelectable selectable;

        public LeanSelectable Selectable
        {
            get
            {
                if (selectable == null) selectable = GetComponent<LeanSelectable>();
                return selectable;
            }
        }

        protected virtual void OnSelect(LeanFinger finger) { }

        protected virtual void OnSelectUp(LeanFinger finger) { }

        protected virtual void OnDeselect() { }

        internal void CallSelect(LeanFinger finger) { OnSelect(finger); }

        internal void CallSelectUp(LeanFinger finger) { OnSelectUp(finger); }

        internal void CallDeselect() { OnDeselect(); }
    }
}
