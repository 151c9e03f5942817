// Stands in for Microsoft.WindowsCE.Forms.InputPanel, the soft input panel (on-screen keyboard)
// of a Windows CE Pocket PC with a 240x320 screen. This machine has no soft keyboard: the panel
// keeps its Enabled state, raises EnabledChanged when it changes, and reports the rectangles the
// device gives: an 80 pixel high keyboard above the 26 pixel menu bar, and a visible desktop
// below the 26 pixel title bar.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        private const int SCREEN_WIDTH = 240;
        private const int SCREEN_HEIGHT = 320;
        private const int BAR_HEIGHT = 26;
        private const int PANEL_HEIGHT = 80;

        private bool blnEnabled;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return blnEnabled; }
            set
            {
                if (blnEnabled == value)
                    return;
                blnEnabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Where the keyboard sits on the screen, whether or not it is shown.
        /// </summary>
        public Rectangle Bounds
        {
            get { return new Rectangle(0, SCREEN_HEIGHT - BAR_HEIGHT - PANEL_HEIGHT, SCREEN_WIDTH, PANEL_HEIGHT); }
        }

        /// <summary>
        /// The screen below the title bar.
        /// </summary>
        public Rectangle VisibleDesktop
        {
            get { return new Rectangle(0, BAR_HEIGHT, SCREEN_WIDTH, SCREEN_HEIGHT - BAR_HEIGHT); }
        }
    }
}
