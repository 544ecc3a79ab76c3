/*
 * Starts the application by showing StartWindow as a modal dialog, passing true when any
 * command-line argument equals "dostosuj" in any letter case.
 */
using System;
using System.Linq;
using System.Windows;

namespace Nexo_Import_Towarow_XLS
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application
  {
    private void Application_Startup(object sender, StartupEventArgs e)
    {
      StartWindow startWindow = new StartWindow(e.Args.Any(x => x.ToLower() == "dostosuj"));
      startWindow.ShowDialog();
    }
  }
}
