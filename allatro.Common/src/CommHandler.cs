using System;
using System.Diagnostics;
using System.Windows.Forms;
using g2.Definitions;
using Newtonsoft.Json.Linq;

namespace allatro.Common
{
    /// <summary>
    /// Helpers for pages and viewers talking to the client.
    /// </summary>
    public static class CommHandler
    {
        /// <summary>
        /// Reads a client command from a page's navigation:
        /// trig://invoke?target=NAME&amp;method=NAME&amp;callback=JSFUNCTION&amp;args=[JSON array].
        /// args comes last and is a JSON array; its numbers become doubles. Gives null when the URL
        /// holds no trig:// command.
        /// </summary>
        public static CommandModel GetClientCommand(string url)
        {
            int at = url == null ? -1 : url.IndexOf("trig://", StringComparison.Ordinal);
            int query = at < 0 ? -1 : url.IndexOf('?', at);
            if (query < 0)
            {
                return null;
            }
            string parameters = url.Substring(query + 1);
            string args = null;
            int argsAt = parameters.IndexOf("args=", StringComparison.Ordinal);
            if (argsAt >= 0)
            {
                args = Uri.UnescapeDataString(parameters.Substring(argsAt + 5));
                parameters = parameters.Substring(0, argsAt);
            }

            CommandModel model = new CommandModel { InvokeArgs = new object[0] };
            foreach (string pair in parameters.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
                if (key == "target") model.Target = value;
                else if (key == "method") model.InvokeMethod = value;
                else if (key == "callback") model.CallBackMethod = value;
            }
            if (string.IsNullOrEmpty(model.Target) || string.IsNullOrEmpty(model.InvokeMethod))
            {
                return null;
            }
            if (!string.IsNullOrEmpty(args))
            {
                JArray array = JArray.Parse(args);
                model.InvokeArgs = new object[array.Count];
                for (int i = 0; i < array.Count; i++)
                {
                    JToken token = array[i];
                    switch (token.Type)
                    {
                        case JTokenType.Null: model.InvokeArgs[i] = null; break;
                        case JTokenType.Integer:
                        case JTokenType.Float: model.InvokeArgs[i] = token.Value<double>(); break;
                        case JTokenType.Boolean: model.InvokeArgs[i] = token.Value<bool>(); break;
                        case JTokenType.String: model.InvokeArgs[i] = token.Value<string>(); break;
                        default: model.InvokeArgs[i] = token.ToString(Newtonsoft.Json.Formatting.None); break;
                    }
                }
            }
            return model;
        }

        public static T StrToEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Asks an OK/Cancel question over the shell window; true on OK.
        /// </summary>
        public static bool CallConfirmBox(string message, string caption, IDirector director)
        {
            return MessageBox.Show(director.Shell, message, caption, MessageBoxButtons.OKCancel) == DialogResult.OK;
        }

        /// <summary>
        /// Encodes a value for a URL's query string.
        /// </summary>
        public static string TextEncode(string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }

        /// <summary>
        /// Starts the payment check, with its prompt, over the program's main window.
        /// </summary>
        public static void ShowCheckRecord()
        {
            DllImporter.StartCheckRecord(true, Process.GetCurrentProcess().MainWindowHandle);
        }
    }
}
