using System.Collections;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Test helper: answers the next modal message box as a user would.</summary>
    public static class Dialogs
    {
        public static void Answer(DialogResult result)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        form.DialogResult = result;
                    }
                }
            };
            timer.Start();
        }
    }
}
