using System;
using System.Linq;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// A drop-down of the current job's outputs of one DataType. Picking one sets Text and raises
    /// LinkChanged; setting Text from code does not.
    /// </summary>
    public class LinkControls : UserControl
    {
        readonly ComboBox comboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public event EventHandler LinkChanged;

        public LinkControls()
        {
            Controls.Add(comboBox);
            comboBox.DropDown += (s, e) => LoadLinks();
            comboBox.SelectionChangeCommitted += (s, e) => LinkChanged?.Invoke(this, EventArgs.Empty);
        }

        public EControlType ControlType { get; set; }
        public DataType DataType { get; set; }
        public string DefaultText { get; set; }

        public override string Text
        {
            get { return comboBox.SelectedItem as string ?? string.Empty; }
            set
            {
                LoadLinks();
                if (!string.IsNullOrEmpty(value) && !comboBox.Items.Contains(value)) comboBox.Items.Add(value);
                comboBox.SelectedItem = string.IsNullOrEmpty(value) ? null : value;
            }
        }

        /// <summary>Lists the outputs of the job shown in the selected tab that are of this DataType.</summary>
        internal void LoadLinks()
        {
            object selected = comboBox.SelectedItem;
            comboBox.Items.Clear();
            Cthread job = UI_Job.M_instance?.tbc_jobs.SelectedTab == null ? null : Cthread.FindJobByName(UI_Job.M_instance.tbc_jobs.SelectedTab.Text);
            if (job != null) comboBox.Items.AddRange(job.OutPutParamNames(DataType).Cast<object>().ToArray());
            if (selected != null && comboBox.Items.Contains(selected)) comboBox.SelectedItem = selected;
        }
    }
}
