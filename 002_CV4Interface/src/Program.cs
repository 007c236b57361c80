/*
 * Starts the desktop client: sets culture and DevExpress skinning, then runs a startup chain that
 * checks the database, license keys, pending updates and activation before login. Main calls
 * LoadProgram, which picks a path with or without a splash screen. Both paths end in LoadUpdates,
 * then LoadActivacion, then LoadLogin, each calling the next. Only LoadLogin starts the message
 * loop, with MainForm. Failures go through CatchArchitectureException, ErrorCloseSoftware or
 * LoadError, and each of these ends the process with exit code 1.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using CV4.Data;
using CV4.Data.DataProvider;
using CV4.Interface.Classes;
using CV4.Interface.PopUps;
using CV4.Services;
using CV4.Core;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using EurekaLogSystem;


namespace CV4.Interface
{
    static class Program
	{

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Activate EurekaLog exception handling
			ExceptionHandler.Activate();
         // Both the formatting culture and the UI culture are set from this one configured name
         // before any form exists, so every form shares it.
         var cultureName = CvConfigurationManager.Get(CvConfigurationKey.CvCulture);
		   Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureName);
         Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);

		   BonusSkins.Register();
         OfficeSkins.Register();

		   var lookAndFeel = UserLookAndFeel.Default;
		   lookAndFeel.UseWindowsXPTheme = false;
		   // The style must be Skin for the SkinName assigned later in LoadWithSplash or
		   // LoadWithOutSplash to take effect.
		   lookAndFeel.Style = LookAndFeelStyle.Skin;

			Application.EnableVisualStyles();
			// Both calls must come before the first window is created, including the splash
			// screen; SetCompatibleTextRenderingDefault throws InvalidOperationException once a
			// window exists.
			Application.SetCompatibleTextRenderingDefault(false);

			LoadProgram();
		}

      private static void LoadProgram()
      {
         var configurationService = new CvConfigurationManagerService();
         bool splashHabilitado;
         // A missing value or one bool.TryParse cannot read, such as "yes", leaves the splash on;
         // only a value like "false" or "False" turns it off.
         if(!bool.TryParse(configurationService.Get(CvConfigurationKey.CvSplashHablitado), out splashHabilitado))
         {
            splashHabilitado = true;
         }

         if(splashHabilitado)
            LoadWithSplash();
         else
            LoadWithOutSplash();
      }

      private static void LoadWithSplash()
      {
         Splasher.Show(typeof(FrmSplashScreen));
         Splasher.Status = "Cargando...";

         // Each step pauses 1500 ms, so the six pauses add 9000 ms (about 9 seconds) to startup
         // whether or not the work is fast.
         Thread.Sleep(1500);

         Splasher.Status = "Configurando Tema...";
         Thread.Sleep(1500);

         var configurationService = new CvConfigurationManagerService();
         UserLookAndFeel.Default.SkinName = configurationService.Get(CvConfigurationKey.CvNombreTema);

         Splasher.Status = "Verificando connectividad...";
         Thread.Sleep(1500);
         var softwareInitializer = new SoftwareInitializer();

         try
         {
            // If the database cannot be reached, the splash is closed first, then the process ends
            // with code 1; no message is shown on this path.
            softwareInitializer.TestDbConnectivity();
         }
         catch
         {
            Splasher.Close();
            Environment.Exit(1);
         }
         
         Splasher.Status = "Inicializando sistema...";
         Thread.Sleep(1500);
         // This and UpdateDemoKey run outside the try block and catch their own exceptions through
         // CatchArchitectureException.
         CheckForPirateKeys();

         Splasher.Status = "Configurando licencia...";
         Thread.Sleep(1500);
         UpdateDemoKey();

         Splasher.Status = "Actualizando el sistema...";
         Thread.Sleep(1500);
         LoadUpdates();
      }

      private static void LoadWithOutSplash()
      {
         var configurationService = new CvConfigurationManagerService();
         UserLookAndFeel.Default.SkinName = configurationService.Get(CvConfigurationKey.CvNombreTema);
         var softwareInitializer = new SoftwareInitializer();

         // Unlike the splash path, every startup step shares one catch, so any exception here that
         // escapes the helpers ends the process silently with code 1.
         try
         {
            softwareInitializer.TestDbConnectivity();
            CheckForPirateKeys();
            UpdateDemoKey();
            LoadUpdates();
         }
         catch
         {
            Environment.Exit(1);
         }
      }

      private static void LoadUpdates()
      {
         // The splash is closed before the update wizard or any later dialog is shown.
         Splasher.Close();
         var updateService = new UpdateService();


         if(updateService.IsDatabaseUpdateAvailable())
         {
            var updateWizard = new FrmUpdateSql();
            var wizardResult = updateWizard.ShowDialog();

            // If the wizard is cancelled or closed without OK, activation and login are skipped
            // and Main returns, ending the program.
            if(wizardResult == DialogResult.OK)
               LoadActivacion();
         }
         else
         {
            LoadActivacion();
         }
      }

      private static void LoadActivacion()
      {
         var currentLicense = new ActivacionDataProvider();

         var currentKey = GetLicenseKey();

         // ErrorCloseSoftware ends the process, so an empty key never reaches the license checks
         // below.
         if(string.IsNullOrEmpty(currentKey))
         {
            var exception = new ApplicationException("El número de licencia no es valido. Por favor contacte a uno de nuestros representantes.");
            ErrorCloseSoftware(exception);
         }

         currentLicense.GetCurrentLicense();
         currentLicense.ValidateLicense();

         // The branches are tried in order. Evaluation without subscription goes to activation.
         // Subscription goes to activation if expired, otherwise to login. Permanent goes straight
         // to login. Anything else falls back to the demo key.
         if(currentLicense.IsEvaluation() && !currentLicense.IsSubscription())
         {

            LoadActivationScreen(currentLicense);
         }
         else if(currentLicense.IsSubscription())
         {
            if(currentLicense.IsExpired())
            {
               LoadActivationScreen(currentLicense);
            }
            else
               LoadLogin();
         }
         else if(currentLicense.IsPermanent())
         {
            LoadLogin();
         }
         else
         {
            // Invalid license -> get the demo key and open the activation form
            currentLicense.SetDemoKey();
            // The license is read again after SetDemoKey so that the activation form gets the demo
            // state, not the rejected one.
            currentLicense.GetCurrentLicense();
            LoadActivationScreen(currentLicense);
         }
      }

      private static void LoadActivationScreen(ActivacionDataProvider currentLicense)
      {
         var activacion = new FrmActivacion(currentLicense);
         var dr = activacion.ShowDialog();

         // Any result other than OK skips login, so Main returns and the process ends.
         if(dr != DialogResult.OK)
         {
            Application.Exit();
         }
         else
         {
            LoadLogin();
         }
      }

      private static void LoadLogin()
      {
         var frmLogin = new FrmLogin();

         if(frmLogin.ShowDialog() != DialogResult.OK)
         {
            return;
         }

         var loggedInUsuario = frmLogin.LoggedInUsuario;

         // A login dialog that returns OK but gives a user Id of zero or less is treated like a
         // cancel.
         if(loggedInUsuario.Id <= 0)
            return;

         var logService = new LogService();
         logService.Log(Core.Entities.LogCategoria.CategoriaEnum.Login, loggedInUsuario.Id, string.Empty);

         // Only Medico and Recepcionista start MainForm; any other user type falls through, and
         // the program ends right after the login is logged.
         switch(loggedInUsuario.UsuarioTipo)
         {
            case Core.Enums.UsuarioTipo.Medico:
               {
                  var medicoService = new MedicoService();
                  var medico = medicoService.GetByUsuarioId(loggedInUsuario.Id);
                  Application.Run(new MainForm(medico));
               }
               break;
            case Core.Enums.UsuarioTipo.Recepcionista:
               {
                  var recepcionistaService = new RecepcionistaService();
                  var recepcionista = recepcionistaService.GetByUsuarioId(loggedInUsuario.Id);
                  Application.Run(new MainForm(recepcionista));
               }
               break;
         }
      }

      private static string GetLicenseKey()
      {
         var key = string.Empty;

         var securityService = new SecurityService();
         try
         {
            key = securityService.GetLicenseKey();
         }
         catch(Exception exception)
         {
            // CatchArchitectureException always ends the process, so an empty key is returned only
            // when the call succeeds and returns one.
            CatchArchitectureException(exception);
         }
      
         return key;
      }

      private static void UpdateDemoKey()
      {
         try
         {
            var softwareInitializer = new SoftwareInitializer();
            softwareInitializer.UpdateDemoKey();
         }
         catch(Exception exception)
         {
            CatchArchitectureException(exception);
         }
      }

      private static void CheckForPirateKeys()
      {
         try
         {
            var softwareInitializer = new SoftwareInitializer();
            softwareInitializer.CheckForPirateKeys();
         }
         catch(Exception exception)
         {
            CatchArchitectureException(exception);
         }
      }

      private static void LoadError(string msg)
      {
         using(var dlgError = new FrmErrorMessage(msg))
            dlgError.ShowDialog();

         // The dialog is disposed before exit because the using block ends first.
         Environment.Exit(1);
      }

      private static void ErrorCloseSoftware(Exception ex)
      {
         MessageBox.Show(ex.Message);
         MessageBox.Show("A continuación se cerrará el programa.");
         Environment.Exit(1);
      }

      private static void CatchArchitectureException(Exception ex)
      {
         // A BadImageFormatException, or a message with the English or Spanish "incorrect format"
         // text, is routed to LoadError with "64" or "32" from the OS bitness; any other exception
         // shows its message and closes.
         if(ex.GetType() == typeof (BadImageFormatException))
         {
            // Architecture Problem
            var archService = new ArchitectureService();
            bool is64Os = archService.IsOs64Bit();

            LoadError(is64Os ? "64" : "32");
         }
         else if(ex.Message.IndexOf("incorrect format") > 0 || ex.Message.IndexOf("formato incorrecto") > 0)
         {
            // Architecture Problem
            var archService = new ArchitectureService();
            bool is64Os = archService.IsOs64Bit();

            LoadError(is64Os ? "64" : "32");
         }
         else
         {
            ErrorCloseSoftware(ex);
         }
      }
   }
}
