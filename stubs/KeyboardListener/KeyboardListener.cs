// Stands in for BeOpen.Devices.KeyboardListener (a keyboard-wedge listener: an NFC reader types its code as
// keystrokes). A listener collects typed characters; a text ends when it reaches the listener's length or at
// Enter, and NewText delivers it (without the Enter). The host stand-in types through KeyboardListener.Type.
using System;
using System.Collections.Generic;
using System.Text;

namespace BeOpen.Devices.KeyboardListener
{
    public class NewStringEventArgs : EventArgs
    {
        public NewStringEventArgs(string text) { Text = text; }
        public string Text { get; }
    }

    public class KeyboardListener : IDisposable
    {
        private static readonly List<KeyboardListener> Live = new List<KeyboardListener>();
        private readonly int _length;
        private readonly StringBuilder _typed = new StringBuilder();

        public KeyboardListener(int length)
        {
            _length = length;
            lock (Live) Live.Add(this);
        }

        public event EventHandler<NewStringEventArgs> NewText;

        // What the keyboard delivers: each character goes to every live listener, as a keystroke would.
        public static void Type(string text)
        {
            KeyboardListener[] listeners;
            lock (Live) listeners = Live.ToArray();
            foreach (var c in text)
                foreach (var listener in listeners)
                    listener.Press(c);
        }

        public void Clear()
        {
            lock (_typed) _typed.Clear();
        }

        public void Dispose()
        {
            lock (Live) Live.Remove(this);
            Clear();
        }

        private void Press(char c)
        {
            string text = null;
            lock (_typed)
            {
                if (c != '\r' && c != '\n') _typed.Append(c);
                if (_typed.Length > 0 && (_typed.Length >= _length || c == '\r' || c == '\n'))
                {
                    text = _typed.ToString();
                    _typed.Clear();
                }
            }
            if (text != null) NewText?.Invoke(this, new NewStringEventArgs(text));
        }
    }
}
