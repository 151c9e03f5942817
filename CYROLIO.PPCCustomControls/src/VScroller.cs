/*
 * Scrolls a separate control vertically by moving its Top as this bar's Value changes. Setting
 * ScrollingPanel, ScrollRows or RowHeight recomputes the pixel step per position and Maximum.
 * OnValueChanged shifts the panel by step times the change in Value, so ScrollingPanel must be set
 * first.
 */
using System;
using System.Windows.Forms;

namespace CYROLIO.PPCCustomControls
{
    public class VScroller : VScrollBar
    {
        private Control _scrollingPanel;
        public Control ScrollingPanel
        {
            get { return _scrollingPanel; }
            set
            {
                _scrollingPanel = value;
                this.UpdateScrollIncrements();
            }
        }

        private int _scrollRows = 1;
        public int ScrollRows
        {
            get { return _scrollRows; }
            set
            {
                _scrollRows = value;
                UpdateScrollIncrements();
            }
        }

        /// <summary>
        /// Value at the previous change, used to work out how many positions the bar moved.
        /// </summary>
        private int _currentValue = 0;
        private int _increment = 1;

        private int _rowHeight = 1;
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                _rowHeight = value;
                this.UpdateScrollIncrements();
            }
        }

        public void UpdateScrollIncrements()
        {
            if (_scrollingPanel != null)
            {
                // Pixels per position: RowHeight 20 and ScrollRows 3 give 60, and a 300-pixel
                // panel gives Maximum 300/60-1 = 4.
                _increment = _rowHeight * _scrollRows;
                this.Maximum = _scrollingPanel.Size.Height /
                    _increment - 1;

                // Integer division leaves zero for a panel one to two steps tall; raising it to 1
                // keeps two positions.
                if (this.Maximum == 0)
                {
                    this.Maximum = 1;
                }
            }
        }

        public VScroller()
            : base()
        {
            this.Minimum = 0;
            this.SmallChange = 1;
            this.LargeChange = 1;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            int tmpIncrement = _increment;

            // The ends align the panel instead of stepping it: bottom edges match at Maximum, top
            // edges at Minimum.
            if (this.Value == this.Maximum)
            {
                _scrollingPanel.Top = this.Top + this.Height - _scrollingPanel.Height;
            }
            else if (this.Value == this.Minimum)
            {
                _scrollingPanel.Top = this.Top;
            }
            else if (_currentValue > this.Value)
            {
                _scrollingPanel.Top += tmpIncrement * (_currentValue - this.Value);
            }
            else
            {
                _scrollingPanel.Top -= tmpIncrement * (this.Value - _currentValue);
            }

            _currentValue = this.Value;
        }
    }
}
