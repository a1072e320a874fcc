/*
 * Provides a base dialog and one concrete dialog for editing parameters with live feedback. A
 * derived constructor adds its rows with AddNumber or AddChoice, which stack labelled controls
 * downward through top_ and route each control's change to the abstract ValueChanged. It then
 * calls AddButtons to place OK and Cancel and size the window. OnShown also calls ValueChanged, so
 * the owner hears the starting values as well as later edits. GraphOpacitySetup forwards the box's
 * whole-percent value to the handler it was given.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Caldafen.Image
{
    /// <summary>
    /// A modal dialog of labelled boxes, one per parameter, with OK and Cancel. ValueChanged runs
    /// once when the dialog is shown and again on every change.
    /// </summary>
    public abstract class SetupForm : Form
    {
        const int labelWidth = 140;

        const int boxWidth = 110;

        const int rowHeight = 30;

        /// <summary>
        /// Top of the next row: it starts 12 px down, grows by rowHeight with each AddRow, and
        /// AddButtons places the buttons from it.
        /// </summary>
        int top_ = 12;

        protected SetupForm([In] string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Runs the dialog's callback with the values now in its boxes.
        /// </summary>
        protected abstract void ValueChanged();

        protected NumericUpDown AddNumber([In] string label, [In] double minimum, [In] double maximum,
            [In] double value, [In] int decimalPlaces)
        {
            NumericUpDown box = new NumericUpDown();
            // Minimum and Maximum are set before Value because NumericUpDown rejects a value
            // outside its range.
            box.Minimum = (decimal)minimum;
            box.Maximum = (decimal)maximum;
            box.DecimalPlaces = decimalPlaces;
            // One step of the last shown digit: 0 places give 1, 2 places give 0.01.
            box.Increment = (decimal)Math.Pow(10, -decimalPlaces);
            box.Value = (decimal)value;
            // Subscribed only after the initial value is set, so filling the box does not call
            // ValueChanged during construction, before the derived class has assigned its fields.
            box.ValueChanged += delegate { ValueChanged(); };
            AddRow(label, box);
            return box;
        }

        /// <summary>
        /// A list of the enum's members, the value chosen.
        /// </summary>
        protected ComboBox AddChoice([In] string label, [In] Type enumType, [In] object value)
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object member in Enum.GetValues(enumType))
                box.Items.Add(member);
            // Set before subscribing, so choosing the initial member does not fire ValueChanged.
            box.SelectedItem = value;
            box.SelectedIndexChanged += delegate { ValueChanged(); };
            AddRow(label, box);
            return box;
        }

        void AddRow(string text, Control box)
        {
            Label label = new Label();
            label.Text = text;
            // The label sits 3 px lower than its box so that their text lines up.
            label.SetBounds(12, top_ + 3, labelWidth, 20);
            box.SetBounds(12 + labelWidth, top_, boxWidth, 20);
            Controls.Add(label);
            Controls.Add(box);
            top_ += rowHeight;
        }

        /// <summary>
        /// Adds OK and Cancel under the rows; the last call of a constructor.
        /// </summary>
        protected void AddButtons()
        {
            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            // With these widths OK spans x 90 to 165 and Cancel 175 to 250, 10 px apart, 6 px
            // below the last row.
            btnOk.SetBounds(labelWidth + boxWidth - 160, top_ + 6, 75, 25);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(labelWidth + boxWidth - 75, top_ + 6, 75, 25);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // Enter and Esc then press OK and Cancel; each button's DialogResult closes the modal
            // dialog with that result.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // Width 274 is 12 + 140 + 110 + 12; the height reaches 12 px below the buttons (top_ +
            // 6 + 25 + 12). Rows added after this call would fall outside the client area.
            ClientSize = new Size(labelWidth + boxWidth + 24, top_ + 43);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Without this call the owner would only hear of values the user changes, not of the
            // ones the dialog opened with.
            ValueChanged();
        }
    }

    /// <summary>
    /// Receives the opacity as a whole percent.
    /// </summary>
    public delegate void GraphOpacityChangedEventHandler(int graphOpacity);

    /// <summary>
    /// The opacity of a graph, 0 to 100 %.
    /// </summary>
    public class GraphOpacitySetup : SetupForm
    {
        readonly NumericUpDown numGraphOpacity;

        readonly GraphOpacityChangedEventHandler handler_;

        public GraphOpacitySetup([In] int graphOpacity, [In] GraphOpacityChangedEventHandler handler)
            : base("Graph Opacity")
        {
            handler_ = handler;
            // No decimal places, so the step is 1 and the cast to int in ValueChanged loses
            // nothing.
            numGraphOpacity = AddNumber("Graph Opacity [%]", 0, 100, graphOpacity, 0);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler_((int)numGraphOpacity.Value);
        }
    }
}
