using System.Collections;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Test helper: answers the next modal message box (or the shell's MsgBox) as a user would.</summary>
    public static class Dialogs
    {
        public static void Answer(DialogResult result)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form.GetType().Name == "MessageBoxForm" || form.GetType().Name == "MsgBox")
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
