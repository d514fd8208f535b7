/*
 * Wraps a WinForms ComboBox and NumericUpDown as user controls with plain values and simple
 * events. CComboBox keeps its own copy of the items and of the current text. TextStr, and
 * SelectedIndex through it, pushes that text into the inner box while a flag mutes the inner box's
 * event. A user's pick flows the other way, through that event into the copy. CNumericUpDown
 * reports its value as a double.
 */
using System;
using System.Windows.Forms;

namespace Controls
{
    public delegate void DSelectedIndexChanged();
    public delegate void DValueChanged(double value);

    /// <summary>A drop-down of texts; SelectedIndexChanged is raised on every change to one of its items, by the user or by code.</summary>
    public class CComboBox : UserControl
    {
        readonly ComboBox comboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// SelectedIndex is computed against this copy, not against the inner box.
        /// </summary>
        string[] items = new string[0];
        string text = string.Empty;
        /// <summary>
        /// True only while TextStr pushes a selection into the inner box, so the inner event
        /// neither overwrites text nor raises a second SelectedIndexChanged.
        /// </summary>
        bool changing;

        public event DSelectedIndexChanged SelectedIndexChanged;

        public CComboBox()
        {
            Controls.Add(comboBox);
            comboBox.SelectedIndexChanged += (s, e) =>
            {
                if (changing) return;
                text = comboBox.SelectedIndex >= 0 ? items[comboBox.SelectedIndex] : comboBox.Text;
                SelectedIndexChanged?.Invoke();
            };
        }

        public bool CanEdit
        {
            get { return comboBox.DropDownStyle == ComboBoxStyle.DropDown; }
            set { comboBox.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public string[] Items
        {
            get { return items; }
            set
            {
                // Null becomes an empty list; the current text is kept, so SelectedIndex then
                // reports its place in the new list, or -1.
                items = value ?? new string[0];
                comboBox.Items.Clear();
                comboBox.Items.AddRange(items);
            }
        }

        public int SelectedIndex
        {
            get { return Array.IndexOf(items, text); }
            // With items {"a","b"}, setting 1 stores "b" and raises the event. Setting 5 stores ""
            // and raises nothing unless "" is an item.
            set { TextStr = value >= 0 && value < items.Length ? items[value] : string.Empty; }
        }

        public string TextStr
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                changing = true;
                comboBox.SelectedIndex = Array.IndexOf(items, text);
                if (CanEdit) comboBox.Text = text;
                changing = false;
                // A text that is not among the items is kept but raises no change.
                if (Array.IndexOf(items, text) >= 0) SelectedIndexChanged?.Invoke();
            }
        }
    }

    /// <summary>A number box; ValueChanged is raised on every change, by the user or by code.</summary>
    public class CNumericUpDown : UserControl
    {
        readonly NumericUpDown numericUpDown = new NumericUpDown { Dock = DockStyle.Fill, Minimum = decimal.MinValue, Maximum = decimal.MaxValue };

        public event DValueChanged ValueChanged;

        public CNumericUpDown()
        {
            Controls.Add(numericUpDown);
            numericUpDown.ValueChanged += (s, e) => ValueChanged?.Invoke(Value);
        }

        public int DecimalPlaces
        {
            get { return numericUpDown.DecimalPlaces; }
            set { numericUpDown.DecimalPlaces = value; }
        }

        public decimal Increment
        {
            get { return numericUpDown.Increment; }
            set { numericUpDown.Increment = value; }
        }

        public decimal MaxValue
        {
            get { return numericUpDown.Maximum; }
            set { numericUpDown.Maximum = value; }
        }

        public decimal MinValue
        {
            get { return numericUpDown.Minimum; }
            set { numericUpDown.Minimum = value; }
        }

        /// <summary>Values outside MinValue..MaxValue are clamped.</summary>
        public double Value
        {
            get { return (double)numericUpDown.Value; }
            // The double is cast to decimal before clamping, so NaN or a value beyond decimal's
            // range throws OverflowException; with limits 0.001..100000, 0 becomes 0.001 and 2e5
            // becomes 100000.
            set { numericUpDown.Value = Math.Max(numericUpDown.Minimum, Math.Min(numericUpDown.Maximum, (decimal)value)); }
        }
    }
}
