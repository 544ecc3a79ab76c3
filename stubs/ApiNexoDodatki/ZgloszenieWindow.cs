// Stand-in for the vendor's suggestion and bug-report windows: the text is saved to a file in the user's
// application-data folder instead of being sent to the vendor's server.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ApiNexoDodatki
{
  public class ZgloszenieWindow : Window
  {
    private readonly TextBox textBoxTresc = new TextBox() { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 200 };

    public ZgloszenieWindow(string tytul, string nip, DaneProgramu daneProgramu, string tresc)
    {
      Title = tytul;
      Width = 450;
      SizeToContent = SizeToContent.Height;
      textBoxTresc.Text = tresc;
      var buttonWyslij = new Button() { Content = "Wyślij", Margin = new Thickness(0, 8, 0, 0) };
      buttonWyslij.Click += (s, e) =>
      {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ApiNexoDodatki");
        string plik = Path.Combine(folder, "zgloszenia.txt");
        Directory.CreateDirectory(folder);
        File.AppendAllText(plik, DateTime.Now.ToString("s") + " " + tytul + " [" + nip + ", " + daneProgramu.Symbol + " " + daneProgramu.Wersja + "]"
          + Environment.NewLine + textBoxTresc.Text + Environment.NewLine);
        MessageBox.Show("Zgłoszenie zapisano w pliku " + plik, tytul);
        Close();
      };
      var panel = new StackPanel() { Margin = new Thickness(10) };
      panel.Children.Add(textBoxTresc);
      panel.Children.Add(buttonWyslij);
      Content = panel;
    }
  }

  public class ZglosSugestieWindow : ZgloszenieWindow
  {
    public ZglosSugestieWindow(string nip, DaneProgramu daneProgramu, string tresc) : base("Wyślij sugestię", nip, daneProgramu, tresc) { }
  }

  public class ZglosBladWindow : ZgloszenieWindow
  {
    public ZglosBladWindow(string nip, DaneProgramu daneProgramu, string tresc) : base("Zgłoś błąd", nip, daneProgramu, tresc) { }
  }
}
