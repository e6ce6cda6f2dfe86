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
    /// otherwise records a message box's text and answers Yes/OK. Mono's WinForms has one X
    /// connection per process, and of two threads running message loops at once, one can take
    /// the X events that the other waits for: so while the program runs its own loop, on a
    /// thread of its own as Program.Main does, the tests' thread waits in a call and reads none.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static Func<Form, bool> Dialog;
        static Loop tests;
        static Loop program;
        static ManualResetEvent resume;

        static Ui()
        {
            // Mono sends pointer events to windows of forms that a test has disposed: ignore what
            // they throw.
            Application.ThreadException += (s, e) => { };
        }

        /// <summary>A WinForms thread with its message loop, the watcher and a form to call it through.</summary>
        sealed class Loop
        {
            public Form Marshal;
            public Exception Failure;
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);

            /// <summary>Runs main as Program.Main does (Application.Run(form)), or without one a plain loop.</summary>
            public Loop(Func<Form> main)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        Marshal = new Form();
                        IntPtr handle = Marshal.Handle;
                        System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 200 };
                        watcher.Tick += (s, e) => Answer();
                        watcher.Start();
                        Form form = main == null ? null : main();
                        ready.Set();
                        if (form == null)
                        {
                            Application.Run();
                        }
                        else
                        {
                            Application.Run(form);
                        }
                    }
                    catch (Exception e)
                    {
                        Failure = e;
                    }
                    finally
                    {
                        Ended.Set();
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                Wait(ready);
            }

            /// <summary>Waits for the signal while the thread lives; fails with what ended the thread.</summary>
            public void Wait(WaitHandle signal)
            {
                WaitHandle.WaitAny(new[] { signal, Ended });
                if (!signal.WaitOne(0))
                {
                    throw Failure != null ? OnUiThread(Failure) : new Exception("The UI thread has ended.");
                }
            }
        }

        /// <summary>Runs the program's main form on a thread of its own, while the tests' thread waits.</summary>
        public static void Start(Func<Form> main)
        {
            Loop waiting = Current();
            ManualResetEvent parked = new ManualResetEvent(false);
            resume = new ManualResetEvent(false);
            waiting.Marshal.BeginInvoke((MethodInvoker)(() =>
            {
                parked.Set();
                resume.WaitOne();
            }));
            waiting.Wait(parked);
            try
            {
                program = new Loop(main);
            }
            catch
            {
                resume.Set();
                throw;
            }
        }

        /// <summary>Closes the program's main form, waits for its thread to end, and wakes the tests' thread.</summary>
        public static void Stop(Form main)
        {
            if (program == null)
            {
                return;
            }
            try
            {
                Run(main.Close);
                program.Ended.WaitOne();
                if (program.Failure != null)
                {
                    throw OnUiThread(program.Failure);
                }
            }
            finally
            {
                program = null;
                resume.Set();
            }
        }

        /// <summary>Waits for the signal while the current UI thread lives; fails with what ended that thread.</summary>
        public static void Wait(WaitHandle signal)
        {
            Current().Wait(signal);
        }

        static Loop Current()
        {
            lock (Messages)
            {
                if (program != null)
                {
                    return program;
                }
                if (tests == null || tests.Ended.WaitOne(0))
                {
                    tests = new Loop(null);
                }
                return tests;
            }
        }

        static Exception OnUiThread(Exception error)
        {
            return new Exception("On the UI thread: " + error.Message, error);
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
            Loop loop = Current();
            T result = default(T);
            Exception error = null;
            MethodInvoker call = () =>
            {
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    error = e;
                }
            };
            if (loop.Marshal.InvokeRequired)
            {
                loop.Wait(loop.Marshal.BeginInvoke(call).AsyncWaitHandle);
            }
            else
            {
                call();
            }
            if (error != null)
            {
                throw OnUiThread(error);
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
