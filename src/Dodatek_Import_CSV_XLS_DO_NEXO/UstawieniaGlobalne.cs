/*
 * Holds application-wide static state and helpers: addon identity and version, the user data
 * folder with an API client built on it, license checking and relaunching with administrator
 * rights. CzyWaznaLicencja takes the addon symbol from Pobierz_DaneDodatku and asks the API client
 * for a license for the given NIP and PodanyKlucz. ElevateApp relaunches the current executable
 * with the "dostosuj" argument, which App's startup passes on to StartWindow as a flag, then shuts
 * this instance down.
 */
using ApiNexoDodatki;
using Microsoft.Data.SqlClient;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Threading;
using System.Windows;


namespace Nexo_Import_Towarow_XLS
{
  public static class UstawieniaGlobalne
  {
    public static string Wersja = "2.1.0";

    public static string PromoLink = "http://www.addons-vendor.example/promo_launcher/nexo.php?dodatek=genZestSurZM_NEXO";

    public static string LinkPobierz = "https://www.addons-vendor.example/moduly/nexo/wyliczanie_surowcow_z_zm.html#pobieranie";
    public static string LinkKup = "https://www.addons-vendor.example/moduly/nexo/wyliczanie_surowcow_z_zm.html#kup";

    /// <summary>
    /// Key entered by the user; a license is accepted only when its key equals this value exactly.
    /// </summary>
    public static string PodanyKlucz = "";

    private static DaneProgramu DaneDodatku = new DaneProgramu();

    public static string SciezkaAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
    public static string SciezkaDoDanych = System.IO.Path.Combine(SciezkaAppData, @"ZENRILOR", "Subiekt nexo PRO - Sumowanie Materialow z ZM");

    /// <summary>
    /// Static fields initialize in textual order, so the paths above must stay before this client
    /// that takes them.
    /// </summary>
    public static ApiNexoDodatki.ApiZenrilor ApiZenrilor = new ApiZenrilor(SciezkaDoDanych);

    public static string[] InfoOWersji;

    /// <summary>
    /// Fills and returns the same shared instance on every call rather than creating a new one.
    /// </summary>
    public static DaneProgramu Pobierz_DaneDodatku()
    {
      DaneDodatku.Symbol = "genZestSurZM_NEXO";
      DaneDodatku.Wersja = Wersja;
      DaneDodatku.Nazwa = "Subiekt nexo - Generator Zestawienia Surowców z ZM";

      return DaneDodatku;
    }

    public static bool CzyWaznaLicencja(string nip)
    {
      bool output = false;

      try
      {
        if (nip != "demo")
        {
          var daneDodatku = Pobierz_DaneDodatku();

          if (daneDodatku != null)
          {
            Licencja licencja = null;
            // Up to five attempts, stopping at the first non-null result; each throwing call waits
            // five seconds, so this can block the caller for about 25 seconds.
            for (int i = 0; i < 5; i++)
            {
              try
              {
                licencja = ApiZenrilor.PobierzLicencjeNexo(nip, daneDodatku.Symbol, PodanyKlucz, false);
              }
              catch (Exception ex)
              {
                Thread.Sleep(5000);
              }


              if (licencja != null)
                break;


            }

            // Requires a non-empty key equal to PodanyKlucz and an expiry not before the license's
            // own DataDzis; if no license was obtained, the outer catch leaves the result false.
            if (licencja.Klucz != null && licencja.Klucz != "" && licencja.Klucz == PodanyKlucz && licencja.WaznaDo >= licencja.DataDzis)
            {
              if (!licencja.Zablokowana)
              {
                output = true;
              }
              else
              {
                output = false;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
      }

      return output;
    }

    [SupportedOSPlatform("windows")]
    public static bool IsAdministrator()
    {
      using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
      {
        var principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
      }
    }

    [SupportedOSPlatform("windows")]
    public static void ElevateApp()
    {
      string processFileName = Environment.ProcessPath;
      if (string.IsNullOrEmpty(processFileName))
      {
        MessageBox.Show("Nie można odnaleźć ścieżki do ponownego uruchomienia aplikacji.");
        return;
      }

      // If the UAC prompt is declined, Process.Start throws and the error message is shown instead
      // of shutting down.
      try
      {
        RunAsElevated(processFileName, "dostosuj");
        Thread.Sleep(1000);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        MessageBox.Show("Nie udało się ponownie uruchomić aplikacji z wyższymi uprawnieniami: " + ex.Message);
      }
    }

    [SupportedOSPlatform("windows")]
    private static void RunAsElevated(string path, string args = "")
    {
      var psi = new ProcessStartInfo(path)
      {
        Arguments = args,
        Verb = "runas",
        UseShellExecute = true // required to trigger UAC
      };

      Process.Start(psi);
    }
  }
}
