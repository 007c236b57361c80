using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CV4.Interface;

namespace CV4.Tests
{
    /// <summary>
    /// Drives the Consultorio program's forms as a user would, without waiting for one: private
    /// handlers are called by name, and every window that opens on the UI thread is handed to
    /// a callback (by default closed with Cancel, a message box too).
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The windows that opened during the last Run, by type name, message boxes as their text.</summary>
        public static readonly List<string> Opened = new List<string>();

        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        /// <summary>
        /// One UI thread for all runs, as the program has: under Mono the forms' context posts
        /// (a background worker's end) through one control, made on the first thread that asks.
        /// </summary>
        static Ui()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (var work in Work.GetConsumingEnumerable()) work();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action, Func<Form, bool> onOpen = null)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            Opened.Clear();
            Work.Add(() =>
            {
                var ui = Thread.CurrentThread;
                var seen = new HashSet<Form>();
                EventHandler idle = (sender, e) =>
                {
                    if (Thread.CurrentThread != ui) return;
                    Form[] forms;
                    try { forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.InvokeRequired && seen.Add(f)).ToArray(); }
                    catch (InvalidOperationException) { return; }
                    foreach (var form in forms) form.BeginInvoke((MethodInvoker)(() => Answer(form, onOpen)));
                };
                Application.Idle += idle;
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    Application.Idle -= idle;
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList()) form.Dispose();
                    // Takes what is left, such as the quit that Application.Exit sends.
                    Application.DoEvents();
                    done.Set();
                }
            });
            if (!done.WaitOne(TimeSpan.FromSeconds(90))) throw new TimeoutException("the window did not close; opened: " + string.Join(" | ", Opened));
            if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
        }

        private static void Answer(Form form, Func<Form, bool> onOpen)
        {
            if (form.IsDisposed) return;
            Opened.Add(form.GetType().Name == "MessageBoxForm" ? (string)form.GetType().GetField("msgbox_text", Any).GetValue(form) : form.GetType().Name);
            if (onOpen == null || !onOpen(form)) form.DialogResult = DialogResult.Cancel;
            if (!form.Modal && form.DialogResult != DialogResult.None) form.Close();
        }

        public static object Call(object target, string method, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var info = type.GetMethod(method, Any);
            if (args.Length == 0 && info.GetParameters().Length == 2) args = new object[] { null, EventArgs.Empty };
            return info.Invoke(target is Type ? null : target, args);
        }

        public static T Get<T>(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, Any);
                if (info != null) return (T)info.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        /// <summary>Program's own steps, by name.</summary>
        public static void Program(string step)
        {
            Call(typeof(FrmLogin).Assembly.GetType("CV4.Interface.Program"), step);
        }
    }
}
