/*
 * Collects connection, operator and licence data from the form into static settings. It checks the
 * licence unless demo mode is chosen, fetches version info, then hides itself and opens the main
 * window modally. If creating or showing the main window throws, the error is shown and the start
 * window comes back so the data can be corrected.
 */
using System;
using System.Windows;

namespace Nexo_Import_Towarow_XLS
{
    public partial class StartWindow : Window
    {
        public StartWindow(bool dostosuj)
        {
            InitializeComponent();
            // Opens the connection section up front when the caller asks for settings to be
            // adjusted.
            expanderPolaczenie.IsExpanded = dostosuj;
        }

        private void buttonUruchom_Click(object sender, RoutedEventArgs e)
        {
            DanePolaczeniaZeStartu.Serwer = textBoxSerwer.Text.Trim();
            DanePolaczeniaZeStartu.Baza = textBoxBaza.Text.Trim();
            // IsChecked is nullable, so an indeterminate box counts as SQL authentication rather
            // than Windows.
            DanePolaczeniaZeStartu.Autentykacja = checkBoxAutentykacja.IsChecked == true;
            DanePolaczeniaZeStartu.BazaUser = textBoxBazaUser.Text.Trim();
            DanePolaczeniaZeStartu.BazaPassword = passwordBoxBazaPassword.Password;
            DanePolaczeniaZeStartu.LoginNexo = textBoxLoginNexo.Text.Trim();
            DanePolaczeniaZeStartu.HasloNexo = passwordBoxHasloNexo.Password;
            UstawieniaGlobalne.PodanyKlucz = textBoxKlucz.Text.Trim();
            string nip = textBoxNip.Text.Trim();

            // Demo mode needs both NIP and key to be exactly "demo" after trimming; it skips the
            // licence check and is passed on to the main window.
            bool demo = nip == "demo" && UstawieniaGlobalne.PodanyKlucz == "demo";
            if (!demo && !UstawieniaGlobalne.CzyWaznaLicencja(nip))
            {
                MessageBox.Show("Licencja dla podanego numeru NIP i klucza nie jest ważna. " +
                    "\n\nAby skorzystać z wersji demonstracyjnej wpisz \"demo\" w pola NIP i Klucz.",
                    "Błąd licencji", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            UstawieniaGlobalne.InfoOWersji = UstawieniaGlobalne.ApiZenrilor.PobierzInfoOWersji();

            // Hidden rather than closed so the catch below can show it again.
            Hide();
            try
            {
                MainWindow mainWindow = new MainWindow(demo, nip, DanePolaczeniaZeStartu.Baza);
                mainWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd uruchamiania", MessageBoxButton.OK, MessageBoxImage.Error);
                Show();
            }
        }
    }
}
