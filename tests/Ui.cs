using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// One WinForms thread for every test, and a watcher that answers the modal dialogs a click
    /// opens: it hands each to the test's Dialog handler (which may read it and close it) and
    /// otherwise records a message box's text and answers Yes/OK.
    /// </summary>
    static class Ui
    {
        static Form marshal;
        public static readonly List<string> Messages = new List<string>();
        public static Func<Form, bool> Dialog;

        static void Start()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // Mono sends pointer events to windows of forms that a test has disposed: ignore
                // what they throw.
                Application.ThreadException += (s, e) => { };
                marshal = new Form();
                IntPtr handle = marshal.Handle;
                System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 200 };
                watcher.Tick += (s, e) => Answer();
                watcher.Start();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        static void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is garmeRix.LogoForm)).ToList())
            {
                if (Dialog != null && Dialog(form))
                {
                    continue;
                }
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                form.DialogResult = text != null ? DialogResult.Yes : DialogResult.OK;
            }
        }

        public static T Run<T>(Func<T> func)
        {
            lock (Messages)
            {
                if (marshal == null)
                {
                    Start();
                }
            }
            T result = default(T);
            Exception error = null;
            marshal.Invoke((MethodInvoker)(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                throw new Exception("On the UI thread: " + error.Message, error);
            }
            return result;
        }

        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        /// <summary>Polls the condition on the UI thread while the form's timers run.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 40)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
            {
                if (Run(condition))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
