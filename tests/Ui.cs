using System;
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
    /// handlers are called by name, and every window that opens is handed, on its own thread, to
    /// a callback (by default closed with Cancel, a message box too). Each run has its own UI thread.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The windows that opened during the last Run, by type name, message boxes as their text.</summary>
        public static readonly List<string> Opened = new List<string>();

        public static void Run(Action action, Func<Form, bool> onOpen = null)
        {
            Exception error = null;
            var seen = new HashSet<Form>();
            var running = true;
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    running = false;
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                }
            });
            Opened.Clear();
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            var until = DateTime.Now.AddSeconds(90);
            while (!thread.Join(100))
            {
                if (DateTime.Now > until) throw new TimeoutException("the window did not close");
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { continue; }
                foreach (var form in forms.Where(f => f.IsHandleCreated && f.Visible && seen.Add(f)))
                {
                    form.BeginInvoke((MethodInvoker)(() =>
                    {
                        if (!running) return;
                        Opened.Add(form.GetType().Name == "MessageBoxForm" ? (string)form.GetType().GetField("msgbox_text", Any).GetValue(form) : form.GetType().Name);
                        if (onOpen == null || !onOpen(form)) form.DialogResult = DialogResult.Cancel;
                        if (!form.Modal && form.DialogResult != DialogResult.None) form.Close();
                    }));
                }
            }
            if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
        }

        public static object Call(object target, string method, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var info = type.GetMethod(method, Any) ?? type.BaseType.GetMethod(method, Any);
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

        /// <summary>Lets the UI thread handle what it was sent (a worker's progress and end) until done.</summary>
        public static void WaitFor(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
