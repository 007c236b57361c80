using System;
using System.Threading;
using System.Windows.Forms;

namespace CV4.Interface
{
    /// <summary>
    /// Shows a splash form on its own thread while the start runs on the main one; Status sets the
    /// text the splash shows.
    /// </summary>
    public static class Splasher
    {
        private static FrmSplashScreen _splash;
        private static Thread _thread;

        public static void Show(Type splashFormType)
        {
            if (_thread != null) return;
            // Under Mono the forms' context posts through one control, made on the first thread
            // that asks for it: that must be this thread, which lives on, not the splash's.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var ready = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _splash = (FrmSplashScreen)Activator.CreateInstance(splashFormType);
                _splash.Shown += (sender, e) => ready.Set();
                Application.Run(_splash);
            }) { IsBackground = true };
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            ready.WaitOne();
        }

        public static string Status
        {
            get { return _splash == null ? string.Empty : _splash.StatusInfo; }
            set
            {
                if (_splash != null) _splash.Invoke((MethodInvoker)(() => _splash.StatusInfo = value));
            }
        }

        public static void Close()
        {
            if (_thread == null) return;
            _splash.Invoke((MethodInvoker)_splash.Close);
            _thread.Join();
            _thread = null;
        }
    }
}
