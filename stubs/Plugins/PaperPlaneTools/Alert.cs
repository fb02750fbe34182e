// Stand-in for the native alert plug-in: an alert with a title, a message and up to three buttons. The alert
// on screen is kept for the host, which presses a button by its label; a null action just closes it.
using System;
using System.Collections.Generic;

namespace PaperPlaneTools
{
    public class Alert
    {
        /// <summary>The alert on screen, or null.</summary>
        public static Alert Shown { get; private set; }

        public string Title { get; private set; }
        public string Message { get; private set; }

        private readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();
        private string positive, neutral, negative;

        public Alert(string title, string message)
        {
            Title = title;
            Message = message;
        }

        /// <summary>Button labels in screen order: positive, neutral, negative.</summary>
        public IEnumerable<string> Buttons
        {
            get
            {
                foreach (var label in new[] { positive, neutral, negative })
                    if (label != null) yield return label;
            }
        }

        public Alert SetPositiveButton(string label, Action action) { positive = label; actions[label] = action; return this; }
        public Alert SetNeutralButton(string label, Action action) { neutral = label; actions[label] = action; return this; }
        public Alert SetNegativeButton(string label, Action action) { negative = label; actions[label] = action; return this; }

        public void Show() { Shown = this; }

        /// <summary>Host side: presses the button of the alert on screen; false when there is no such button.</summary>
        public static bool Press(string label)
        {
            if (Shown == null || !Shown.actions.TryGetValue(label, out var action)) return false;
            Shown = null;
            if (action != null) action();
            return true;
        }
    }
}
