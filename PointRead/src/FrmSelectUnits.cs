using System;
using System.Drawing;
using System.Windows.Forms;

namespace PointRead
{
    /// <summary>
    /// The book's units; choosing one turns to its first two pages (or its only page).
    /// </summary>
    public class FrmSelectUnits : Form
    {
        private readonly Book _book;
        private readonly ListBox _units = new ListBox { Dock = DockStyle.Fill, Name = "lstUnits" };

        public FrmSelectUnits(Book book, object owner, Unit currentUnit)
        {
            _book = book;
            Text = "选择单元";
            ClientSize = new Size(260, 300);
            StartPosition = FormStartPosition.CenterParent;
            foreach (Unit unit in book.Units) _units.Items.Add(unit.Title ?? string.Empty);
            _units.SelectedIndex = Math.Max(0, book.Units.IndexOf(currentUnit));
            _units.DoubleClick += (sender, e) => Choose(_units.SelectedIndex);
            Controls.Add(_units);
        }

        public event SelectedUnitDelegate OnSelectedUnit;

        /// <summary>Applies the unit at index, as a double click on it does, and closes.</summary>
        public void Choose(int index)
        {
            if (index < 0 || index >= _book.Units.Count) return;
            Unit unit = _book.Units[index];
            if (OnSelectedUnit != null && unit.Pages.Count > 0)
                OnSelectedUnit(unit.Pages[0], unit.Pages.Count > 1 ? unit.Pages[1] : null);
            Close();
        }
    }
}
