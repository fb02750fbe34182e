// Stand-in for TouchScript's screen transform gesture: the host's drag by a world-unit delta raises
// Transformed once with that delta as DeltaPosition.
using System;
using UnityEngine;

namespace TouchScript.Gestures.TransformGestures
{
    public class ScreenTransformGesture : MonoBehaviour
    {
        public event EventHandler<EventArgs> Transformed;

        public Vector3 DeltaPosition { get; private set; }

        /// <summary>Host side: a drag that moved by delta; nothing happens while the gesture is not active.</summary>
        public void Drag(Vector3 delta)
        {
            if (!isActiveAndEnabled) return;
            DeltaPosition = delta;
            if (Transformed != null) Transformed(this, EventArgs.Empty);
        }
    }
}
