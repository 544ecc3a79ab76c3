/*
 * Lets the user filter stored documents by date range, warehouse and status, tick some of them in
 * a grid, and build a summary of ordered items that opens in ZestawienieWindow. The constructor
 * starts the NexoHelper session, wires two BackgroundWorkers, fills the filter combos and sends a
 * usage log. The filter button copies control values into the static UstawieniaUI and then runs
 * workerDokLoader, which replaces dokumentyZM. The generate button runs workerGenerator, which
 * reads the lines of each ticked document, fetches stock levels and builds two item lists. Those
 * lists and bledyGenerowania are written on the worker thread and read in the completion handler
 * on the UI thread. In demo mode, summary rows after the first three are masked.
 */
using Nexo_Import_Towarow_XLS.AiT;
using ApiNexoDodatki;
using InsERT.Moria.API;
using InsERT.Mox.ObiektyBiznesowe;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Nexo_Import_Towarow_XLS
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Source list for the document grid. The loader and the column sorting replace it
        /// wholesale, the tick-all labels and the grid set Zaznaczony, and the generator reads only
        /// the ticked rows.
        /// </summary>
        public List<DgvRowDokument> dokumentyZM { get; set; } = new List<DgvRowDokument>();
        /// <summary>
        /// Summary with one row per pair of item Id and order unit, holding the summed ordered
        /// quantity for that pair.
        /// </summary>
        public List<DgvRowAsortyment> asortymentObliczony { get; set; } = new List<DgvRowAsortyment>();
        /// <summary>
        /// Summary with one row per item Id, with every line's quantity converted through
        /// PobierzIloscPrzeliczona before summing.
        /// </summary>
        public List<DgvRowAsortyment> asortymentObliczonyWPodstJm { get; set; } = new List<DgvRowAsortyment>();

        /// <summary>
        /// Loads the filtered document list off the UI thread. Its completion handler rebinds the
        /// grid.
        /// </summary>
        BackgroundWorker workerDokLoader = new BackgroundWorker();
        /// <summary>
        /// Builds both summary lists off the UI thread. Its completion handler opens the summary
        /// window.
        /// </summary>
        BackgroundWorker workerGenerator = new BackgroundWorker();

        private bool demo;
        public bool bladSubiekta;
        private bool Wczytano;
        /// <summary>
        /// Set only when the published version number is greater than this build's. It blocks bug
        /// reports in labelZglosBlad_MouseUp.
        /// </summary>
        private bool czyJestNowszaWersja;
        /// <summary>
        /// Overwritten by the constructor. ContentRendered strips dashes from it before the check,
        /// and it is passed to the log and feedback windows.
        /// </summary>
        private string nip = "demo";

        /// <summary>
        /// Error text collected by workerGenerator. It is cleared before each run and shown by the
        /// completion handler when it is not blank.
        /// </summary>
        private string bledyGenerowania = "";

        /// <summary>
        /// The session must be started before anything else, because the NexoHelper calls that fill
        /// the combos, and WyslijLog, rely on NexoHelper.sfera.
        /// </summary>
        public MainWindow(bool demo, string nip, string nazwaPodmiotu = "", string wersjaNexo = "")
        {
            InitializeComponent();
            labelWersja.Text = "Wersja: " + UstawieniaGlobalne.Wersja;
            // Uruchamianie Sfery
            NexoHelper.UruchomSfere(
                DanePolaczeniaZeStartu.Serwer,
                DanePolaczeniaZeStartu.Baza,
                DanePolaczeniaZeStartu.LoginNexo,
                DanePolaczeniaZeStartu.HasloNexo,
                DanePolaczeniaZeStartu.Autentykacja,
                DanePolaczeniaZeStartu.BazaUser,
                DanePolaczeniaZeStartu.BazaPassword);


            this.demo = demo;
            this.nip = nip;


            // Handlers are wired once here. ReportProgress throws InvalidOperationException unless
            // WorkerReportsProgress is true, and CancelAsync requires WorkerSupportsCancellation.
            workerDokLoader.DoWork += workerDokLoader_DoWork;
            workerDokLoader.RunWorkerCompleted += workerDokLoader_RunWorkerCompleted;
            workerDokLoader.ProgressChanged += workerDokLoader_ProgressChanged;
            workerDokLoader.WorkerReportsProgress = true;
            workerDokLoader.WorkerSupportsCancellation = true;

            workerGenerator.DoWork += workerGenerator_DoWork;
            workerGenerator.RunWorkerCompleted += workerGenerator_RunWorkerCompleted;
            workerGenerator.ProgressChanged += workerGenerator_ProgressChanged;
            workerGenerator.WorkerReportsProgress = true;
            workerGenerator.WorkerSupportsCancellation = true;

            if (UstawieniaGlobalne.InfoOWersji != null && UstawieniaGlobalne.InfoOWersji[0] != null)
            {
                try
                {
                    // Versions are compared as integers after removing the dots, for example
                    // "1.2.3" becomes 123. A parse failure lands in the empty catch and leaves the
                    // label with its default colour.
                    int thisVersion = int.Parse(UstawieniaGlobalne.Wersja.Replace(".", ""));
                    int latestVersion = int.Parse(UstawieniaGlobalne.InfoOWersji[0].Replace(".", ""));
                    // Equal versions turn the label green. A lower local version turns it red,
                    // appends the latest number and sets czyJestNowszaWersja. A higher local
                    // version changes nothing.
                    if (latestVersion == thisVersion)
                    {
                        labelWersja.Foreground = System.Windows.Media.Brushes.DarkGreen;
                    }
                    else if (thisVersion < latestVersion)
                    {
                        labelWersja.Foreground = System.Windows.Media.Brushes.DarkRed;
                        labelWersja.Text += " (jest już " + UstawieniaGlobalne.InfoOWersji[0] + ")";
                        czyJestNowszaWersja = true;
                    }
                }
                catch (Exception ex)
                {

                }
            }

            try
            {
                this.Title += " (" + nazwaPodmiotu + ", wersja: " + wersjaNexo + ")";
            }
            catch (Exception ex)
            {

            }

            //Wypełnianie list statusów i magazynów
            var statusyZamowien = NexoHelper.StatusyZPM();
            // Index 0 is preselected so that PobierzUstawieniaUI always finds an item. In the
            // loader, a selected item whose Id or IdNexo is 0 or less switches that filter off.
            comboBoxStatusDokumentu.ItemsSource = statusyZamowien;
            comboBoxStatusDokumentu.DisplayMemberPath = "Nazwa";
            comboBoxStatusDokumentu.SelectedValuePath = "Id";
            comboBoxStatusDokumentu.SelectedIndex = 0;

            var magazyny = NexoHelper.Magazyny();
            comboBoxMagazyny.ItemsSource = magazyny;
            comboBoxMagazyny.DisplayMemberPath = "Symbol";
            comboBoxMagazyny.SelectedValuePath = "Id";
            comboBoxMagazyny.SelectedIndex = 0;

            // The default range covers the last seven days. PobierzUstawieniaUI falls back to the
            // same range when a picker is cleared.
            datePickerOd.SelectedDate = DateTime.Now.AddDays(-7);
            datePickerDo.SelectedDate = DateTime.Now;

            Wczytano = true;

            // The method contains no await, so it runs to the end on the UI thread before the
            // constructor returns.
            WyslijLog();
        }

        /// <summary>
        /// Runs after the window is first drawn, so any message box appears over the visible
        /// window. In demo mode it warns and shows the buy label. Otherwise it ends the process
        /// with exit code 0 when NexoHelper.CzyNipPoprawny rejects the dash-free NIP.
        /// </summary>
        private void kreatorWindow_ContentRendered(object sender, EventArgs e)
        {
            if (demo)
            {
                System.Windows.MessageBox.Show("Program działa w wersji demo. " +
                    "\n\nTo znaczy, że informacje na zestawieniu będą ograniczone. " +
                    "\nJeśli chcesz skorzystać z pełnej funkcjonalności musisz zakupić licencję.",
                    "Wersja demo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                kupLabel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                nip = nip.Replace("-", "");
                //Sprawdzanie NIPu
                if (!NexoHelper.CzyNipPoprawny(nip))
                {
                    System.Windows.MessageBox.Show("Podany NIP nie odpowiada numerowi NIP wybranego podmiotu w Subiekcie nexo. " +
                        "Sprawdź poprawność numeru NIP. " +
                        "\n\nAby skorzystaj z wersji demonstracyjnej wpisz \"demo\" w pola NIP i Klucz.",
                        "Błąd", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    System.Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// First tries the public IP from ApiZenrilor and falls back to the first IPv4 address of
        /// the local host, keeping "nie pobrano" if there is none. It then sends the add-on symbol,
        /// NIP, version, IP, host name and database name. Every failure is swallowed, so logging
        /// never stops the window from opening.
        /// </summary>
        private async void WyslijLog()
        {
            string ip = "nie pobrano";
            try
            {
                ip = UstawieniaGlobalne.ApiZenrilor.GetPublicIP();
            }
            catch
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var ipAddr = host.AddressList.Where(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).FirstOrDefault();
                if (ipAddr != null)
                {
                    ip = ipAddr.ToString();
                }
            }

            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                // Reads the database name from the connection held by the session, which is cast
                // to DbConnection.
                string bazaDanych = ((DbConnection)NexoHelper.sfera.PodajPolaczenie()).Database;
                try
                {
                    var nipFirmy = NexoHelper.sfera.PodajObiektTypu<InsERT.Moria.Klienci.IPodmioty>().ZnajdzMojaFirme().Dane.NIPSformatowany;
                    // The company's formatted NIP is appended to the database name when it differs
                    // from nip. Here nip still holds the value passed to the constructor, because
                    // dashes are removed only later in ContentRendered.
                    if(nipFirmy != nip)
                    {
                        bazaDanych += "(" + nipFirmy + ")";
                    }                    
                }
                catch(Exception)
                {

                }
                UstawieniaGlobalne.ApiZenrilor.WyslijLog(
                    UstawieniaGlobalne.Pobierz_DaneDodatku().Symbol,
                    nip,
                    UstawieniaGlobalne.Wersja,
                    ip,
                    host.HostName,
                    bazaDanych);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Akcja uruchamiana po zamknięciu okna, wyłącza program
        /// </summary>
        private void kreatorWindow_Closing(object sender, CancelEventArgs e)
        {
            // The session is closed before Environment.Exit ends the process, because the exit
            // stops any further cleanup code from running.
            NexoHelper.ZakonczSfere();
            System.Environment.Exit(0);
        }

    #region Filtrowanie

        private void buttonFiltruj_Click(object sender, RoutedEventArgs e)
        {
            // The filters are read here on the UI thread, because the worker must not touch
            // controls. The worker then reads them from the static UstawieniaUI.
            PobierzUstawieniaUI();
            // A click while loading is still in progress is ignored instead of queuing a second
            // run.
            if (!workerDokLoader.IsBusy)
            {
                ZmienStanUI(false);
                workerDokLoader.RunWorkerAsync();
            }
        }
        
        /// <summary>
        /// Builds a query on zpmManager with both date bounds inclusive and the optional warehouse
        /// and status filters. It sorts newest first, then by full signature descending, and
        /// projects each document into an unticked grid row.
        /// </summary>
        private void workerDokLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            workerDokLoader.ReportProgress(0, "Wczytywanie dokumentów...");
            // The list is reset first, so if the query throws, the completion handler binds an
            // empty grid.
            dokumentyZM = new List<DgvRowDokument>();

            var query = NexoHelper.zpmManager.Dane.Wszystkie()
                    .Where(x => x.DataWprowadzenia >= UstawieniaUI.Filtr_DataOd && x.DataWprowadzenia <= UstawieniaUI.Filtr_DataDo);
            if(UstawieniaUI.Filtr_Magazyn?.Id > 0)
            {
                query = query.Where(x => x.MagazynId == UstawieniaUI.Filtr_Magazyn.Id);
            }
            if(UstawieniaUI.Filtr_Status?.IdNexo > 0)
            {
                query = query.Where(x => x.StatusDokumentuId == UstawieniaUI.Filtr_Status.IdNexo);
            }
            
            dokumentyZM = query.OrderByDescending(x => x.DataWprowadzenia).ThenByDescending(x => x.NumerWewnetrzny.PelnaSygnatura)
                .Select(x => new DgvRowDokument()
                {
                    Id = x.Id,
                    DataWystawienia = x.DataWprowadzenia,
                    Kontrahent = x.Podmiot.NazwaSkrocona,
                    Numer = x.NumerWewnetrzny.PelnaSygnatura,
                    Wartosc = x.Wartosc.BruttoPoRabacie,
                    Zaznaczony = false
                }).ToList();
        }
        /// <summary>
        /// Runs on the UI thread. Values outside 0 to 100 are not applied to the bar, and blank
        /// state text leaves the label unchanged.
        /// </summary>
        private void workerDokLoader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                progressBar.Value = e.ProgressPercentage;
            }

            var userState = e.UserState?.ToString();
            if (!string.IsNullOrWhiteSpace(userState))
            {
                labelOpisPrac.Content = userState;
            }
        }
        /// <summary>
        /// Runs on the UI thread. The grid is bound to null first and then to the list, because a
        /// plain List raises no change notifications and the rows would otherwise not redraw.
        /// </summary>
        private void workerDokLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            labelOpisPrac.Content = "Zakończono";
            dgv.ItemsSource = null;
            dgv.ItemsSource = dokumentyZM;
            dgv.Refresh();
            ZmienStanUI(true);
            // An exception thrown in DoWork arrives here through e.Error. The controls are
            // re-enabled before the message is shown.
            if (e.Error != null)
            {
                System.Windows.MessageBox.Show("Wystąpił błąd podczas wczytywania dokumentów:\n" + e.Error.Message, "Wystąpiły błędy", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    #endregion

        /// <summary>
        /// Starts only when neither worker is busy and at least one document is ticked. Controls
        /// stay disabled until the generator's completion handler runs.
        /// </summary>
        private void buttonGeneruj_Click(object sender, RoutedEventArgs e)
        {
            if (!workerDokLoader.IsBusy && !workerGenerator.IsBusy)
            {
                if (dokumentyZM.Count(x => x.Zaznaczony) == 0)
                {
                    System.Windows.MessageBox.Show("Nie zaznaczono żadnego dokumentu", "Należy wybrać dokumenty", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                ZmienStanUI(false);
                
                bledyGenerowania = "";
                workerGenerator.RunWorkerAsync();
            }
        }


        /// <summary>
        /// Three stages run in order: collect lines from the ticked documents, fetch stock for each
        /// line, then build the grouped list and the base-unit list. Each loop stops at its first
        /// check after CancelAsync, and the later stages still run on whatever data was collected.
        /// </summary>
        private void workerGenerator_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                
                workerGenerator.ReportProgress(0, "Wczytywanie dokumentów...");
                var wszystkiePozycje = new List<DgvRowAsortyment>();
                var zaznaczoneDokumenty = dokumentyZM.Where(x => x.Zaznaczony).ToList();

                for (int i = 0; i < zaznaczoneDokumenty.Count; i++)
                {
                    if (workerGenerator.CancellationPending)
                    {
                        break;
                    }
                    // LiczProcent reports the share done after item i, for example item 0 of 4
                    // gives 25.
                    workerGenerator.ReportProgress(LiczProcent(i, zaznaczoneDokumenty.Count), "Wczytywanie pozycji z " + zaznaczoneDokumenty[i].Numer);
                    try
                    {
                        // A failing document adds one line to bledyGenerowania, and the loop moves
                        // on to the next document.
                        wszystkiePozycje.AddRange(NexoHelper.WczytajZM(zaznaczoneDokumenty[i].Id));
                    }
                    catch (Exception exc)
                    {
                        bledyGenerowania += "\nBłąd podczas wyliczania dokumentu [" + zaznaczoneDokumenty[i].Numer + "]: " + exc.Message;
                    }
                }

                for (int i = 0; i < wszystkiePozycje.Count; i++)
                {
                    if (workerGenerator.CancellationPending)
                    {
                        break;
                    }
                    workerGenerator.ReportProgress(LiczProcent(i, wszystkiePozycje.Count), "Pobieranie stanów asortymentów...");
                    // Stock is fetched for every line, so an item that appears on several
                    // documents is queried once per line.
                    wszystkiePozycje[i].IloscNaStanie = NexoHelper.PobierzStan(wszystkiePozycje[i].Id);
                }

                workerGenerator.ReportProgress(0, "Grupowanie listy pozycji...");
                // Groups the lines by item Id and order unit, and Aggregate sums IloscZamowiona
                // while keeping the first row's other fields. For example, item 5 with 2 szt and 3
                // szt gives one row of 5 szt, while a line of item 5 in kg forms its own row. A
                // group with a single line returns that same object.
                asortymentObliczony = wszystkiePozycje.GroupBy(x => new { x.Id, x.IloscZamowionaJm })
                    .Select(x => x.Aggregate((r1, r2) =>
                    {
                        return new DgvRowAsortyment()
                        {
                            Id = r1.Id,
                            Nazwa = r1.Nazwa,
                            Symbol = r1.Symbol,
                            IloscZamowiona = r1.IloscZamowiona + r2.IloscZamowiona,
                            IloscZamowionaJm = r1.IloscZamowionaJm,
                            IloscNaStanie = r1.IloscNaStanie
                        };
                    })).ToList();

                
                
                workerGenerator.ReportProgress(0, "Przeliczanie pozycji na liście...");
                asortymentObliczonyWPodstJm = new List<DgvRowAsortyment>();
                // Merges the lines by Id alone using a linear search of the list built so far. The
                // first line seen for an Id supplies the name, symbol, stock and base unit, and
                // later lines only add their converted quantity. For example, 2 packs of 10 plus 5
                // pieces gives 25.
                foreach (var poz in wszystkiePozycje)
                {
                    if (workerGenerator.CancellationPending)
                    {
                        break;
                    }
                    var pozPodst = asortymentObliczonyWPodstJm.FirstOrDefault(x => x.Id == poz.Id);
                    if (pozPodst != null)
                    {
                        pozPodst.IloscZamowiona += poz.PobierzIloscPrzeliczona();
                    }
                    else
                    {
                        asortymentObliczonyWPodstJm.Add(new DgvRowAsortyment()
                        {
                            Id = poz.Id,
                            IloscZamowiona = poz.PobierzIloscPrzeliczona(),
                            IloscZamowionaJm = poz.PobierzJmPodst(),
                            Symbol = poz.Symbol,
                            Nazwa = poz.Nazwa,
                            IloscNaStanie = poz.IloscNaStanie
                        });
                    }
                }


                // In demo mode, rows at indexes 0 to 2 of both lists stay intact. Every later row
                // gets its text replaced with "demo" and its stock set to zero.
                if (demo)
                {
                    for (int i = 3; i < asortymentObliczony.Count; i++)
                    {
                        if (workerGenerator.CancellationPending)
                        {
                            break;
                        }
                        workerGenerator.ReportProgress(LiczProcent(i, asortymentObliczony.Count),
                            "Przeliczanie pozycji na liście...");
                        asortymentObliczony[i].Symbol = "demo";
                        asortymentObliczony[i].Nazwa = "demo";
                        asortymentObliczony[i].IloscZamowionaJm = "demo";
                        asortymentObliczony[i].IloscNaStanie = 0;
                    }

                    for (int i = 3; i < asortymentObliczonyWPodstJm.Count; i++)
                    {
                        if (workerGenerator.CancellationPending)
                        {
                            break;
                        }
                        workerGenerator.ReportProgress(LiczProcent(i, asortymentObliczonyWPodstJm.Count),
                            "Przeliczanie pozycji na liście...");
                        asortymentObliczonyWPodstJm[i].Symbol = "demo";
                        asortymentObliczonyWPodstJm[i].Nazwa = "demo";
                        asortymentObliczonyWPodstJm[i].IloscZamowionaJm = "demo";
                        asortymentObliczonyWPodstJm[i].IloscNaStanie = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception outside the per-document catch replaces the collected messages
                // instead of appending to them.
                bledyGenerowania = ex.Message;
            }
        }
        private void workerGenerator_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                progressBar.Value = e.ProgressPercentage;
            }

            var userState = e.UserState?.ToString();
            if (!string.IsNullOrWhiteSpace(userState))
            {
                labelOpisPrac.Content = userState;
            }
        }
        /// <summary>
        /// Runs on the UI thread after success, cancellation or error alike. Errors are shown
        /// first, and then the summary opens modally with whatever the lists hold.
        /// </summary>
        private void workerGenerator_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            labelOpisPrac.Content = "Zakończono";
            ZmienStanUI(true);
            if (!string.IsNullOrWhiteSpace(bledyGenerowania))
            {
                System.Windows.MessageBox.Show("Wystąpiły byłędy podczas generowania zestawienia:\n" + bledyGenerowania, "Wystąpiły błędy", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            var window = new ZestawienieWindow(asortymentObliczony, asortymentObliczonyWPodstJm);
            window.ShowDialog();
        }

    #region Ustawienia UI

        /// <summary>
        /// A cleared date picker falls back to the last seven days. The "as" casts give null when a
        /// combo has no matching item, and the loader's null-conditional checks then skip that
        /// filter.
        /// </summary>
        private void PobierzUstawieniaUI()
        {
            UstawieniaUI.Filtr_DataOd = datePickerOd.SelectedDate.HasValue ? datePickerOd.SelectedDate.Value : DateTime.Now.AddDays(-7);
            UstawieniaUI.Filtr_DataDo = datePickerDo.SelectedDate.HasValue ? datePickerDo.SelectedDate.Value : DateTime.Now;
            UstawieniaUI.Filtr_Magazyn = comboBoxMagazyny.SelectedItem as Nexo_Import_Towarow_XLS.AiT.Magazyn;
            UstawieniaUI.Filtr_Status = comboBoxStatusDokumentu.SelectedItem as Nexo_Import_Towarow_XLS.AiT.StatusDokumentu;
        }
        /// <summary>
        /// Enables or disables the filter and grid controls together so that no new run can start
        /// mid-work. zatrzymajButton is not included, so it stays usable while a worker runs.
        /// </summary>
        private void ZmienStanUI(bool stan)
        {
            comboBoxStatusDokumentu.IsEnabled = stan;
            comboBoxMagazyny.IsEnabled = stan;
            datePickerOd.IsEnabled = stan;
            datePickerDo.IsEnabled = stan;
            dgv.IsEnabled = stan;
            buttonGeneruj.IsEnabled = stan;
            buttonFiltruj.IsEnabled = stan;
        }
        #endregion

        private void labelKup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // UseShellExecute lets the system's default handler open the URL stored in
                // LinkKup.
                var psi = new ProcessStartInfo() { FileName = UstawieniaGlobalne.LinkKup, UseShellExecute = true };
                Process.Start(psi);
                e.Handled = true;
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
        private void labelWersja_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var psi = new ProcessStartInfo() { FileName = UstawieniaGlobalne.LinkPobierz, UseShellExecute = true };
                Process.Start(psi);
                e.Handled = true;
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Navigation inside the window is replaced by opening the link's absolute URI
                // through the shell. Handled stops the hyperlink from navigating itself.
                var psi = new ProcessStartInfo() { FileName = e.Uri.AbsoluteUri, UseShellExecute = true };
                Process.Start(psi);
                e.Handled = true;
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }

        private void labelWyslijSugestie_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ApiNexoDodatki.ZglosSugestieWindow window = new ApiNexoDodatki.ZglosSugestieWindow(nip, UstawieniaGlobalne.Pobierz_DaneDodatku(), "");
            window.ShowDialog();
        }
        private void labelZglosBlad_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Bug reports are refused while a newer version is published, and the user is told to
            // update first.
            if (czyJestNowszaWersja)
            {
                System.Windows.MessageBox.Show("Przed zgłoszeniem błędu zaktualizuj program do najnowszej wersji", "Zaktualizuj program", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }
            try
            {
                ApiNexoDodatki.ZglosBladWindow window = new ApiNexoDodatki.ZglosBladWindow(nip, UstawieniaGlobalne.Pobierz_DaneDodatku(), "");
                window.ShowDialog();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
        private void NumberValidationTextBox(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The input is marked handled, and so dropped, whenever the typed text contains any
            // non-digit.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Cancels the WinForms browser's new window and hands its current StatusText to
        /// Process.Start instead.
        /// </summary>
        private void webBrowser_NewWindow(object sender, CancelEventArgs e)
        {
            WebBrowser w = sender as WebBrowser;
            if (w != null)
            {
                e.Cancel = true;
                System.Diagnostics.Process.Start(w.StatusText);
            }
        }
        /// <summary>
        /// CancelAsync only sets CancellationPending. The workers finish their current step, and
        /// the completion handlers restore the UI as usual.
        /// </summary>
        private void zatrzymajButton_Click(object sender, RoutedEventArgs e)
        {
            if (workerDokLoader.IsBusy)
            {
                labelOpisPrac.Content = "Zatrzymywanie...";
                workerDokLoader.CancelAsync();
            }
            if (workerGenerator.IsBusy)
            {
                labelOpisPrac.Content = "Zatrzymywanie...";
                workerGenerator.CancelAsync();
            }
        }

        /// <summary>
        /// Ticks every row and rebinds the grid, because the rows raise no change notifications the
        /// grid would pick up.
        /// </summary>
        private void labelZaznaczWszystkie_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (var dok in dokumentyZM)
            {
                dok.Zaznaczony = true;
            }
            dgv.ItemsSource = null;
            dgv.ItemsSource = dokumentyZM;
            dgv.Refresh();
        }

        private void labelOdznaczWszystkie_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (var dok in dokumentyZM)
            {
                dok.Zaznaczony = false;
            }
            dgv.ItemsSource = null;
            dgv.ItemsSource = dokumentyZM;
            dgv.Refresh();
        }
        /// <summary>
        /// decimal.Divide avoids integer division, which would give 0 for every step but the last.
        /// For example, i=1 and suma=4 gives (2/4)*100 = 50. Callers pass suma only inside loops
        /// where it is at least 1.
        /// </summary>
        private int LiczProcent(int i, int suma)
        {
            return (int)(decimal.Divide(i + 1, suma) * 100);
        }

        /// <summary>
        /// Sorts dokumentyZM by the column whose header text was double-clicked, matched by the
        /// exact header string. Each column's flag in UstawieniaUI picks the direction and is
        /// flipped after every sort, so repeated double-clicks alternate. Any exception is
        /// swallowed and leaves the grid as it was.
        /// </summary>
        private void DataGridColumnHeader_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var header = sender as System.Windows.Controls.Primitives.DataGridColumnHeader;
            if(header != null)
            {
                try
                {
                    if (header.Content.ToString() == "Numer")
                    {
                        if (UstawieniaUI.NumerAsc)
                        {
                            dokumentyZM = dokumentyZM.OrderBy(x => x.Numer).ToList();
                        }
                        else
                        {
                            dokumentyZM = dokumentyZM.OrderByDescending(x => x.Numer).ToList();
                        }
                        UstawieniaUI.NumerAsc = !UstawieniaUI.NumerAsc;
                        dgv.ItemsSource = null;
                        dgv.ItemsSource = dokumentyZM;
                    }
                    else if (header.Content.ToString() == "Data wystawienia")
                    {
                        if (UstawieniaUI.DataAsc)
                        {
                            dokumentyZM = dokumentyZM.OrderBy(x => x.DataWystawienia).ToList();
                        }
                        else
                        {
                            dokumentyZM = dokumentyZM.OrderByDescending(x => x.DataWystawienia).ToList();
                        }
                        UstawieniaUI.DataAsc = !UstawieniaUI.DataAsc;
                        dgv.ItemsSource = null;
                        dgv.ItemsSource = dokumentyZM;
                    }
                    else if (header.Content.ToString() == "Kontrahent")
                    {
                        if (UstawieniaUI.KontrahentAsc)
                        {
                            dokumentyZM = dokumentyZM.OrderBy(x => x.Kontrahent).ToList();
                        }
                        else
                        {
                            dokumentyZM = dokumentyZM.OrderByDescending(x => x.Kontrahent).ToList();
                        }
                        UstawieniaUI.KontrahentAsc = !UstawieniaUI.KontrahentAsc;
                        dgv.ItemsSource = null;
                        dgv.ItemsSource = dokumentyZM;
                    }
                    else if (header.Content.ToString() == "Wartość")
                    {
                        if (UstawieniaUI.WartoscAsc)
                        {
                            dokumentyZM = dokumentyZM.OrderBy(x => x.Wartosc).ToList();
                        }
                        else
                        {
                            dokumentyZM = dokumentyZM.OrderByDescending(x => x.Wartosc).ToList();
                        }
                        UstawieniaUI.WartoscAsc = !UstawieniaUI.WartoscAsc;
                        dgv.ItemsSource = null;
                        dgv.ItemsSource = dokumentyZM;
                    }
                }
                catch(Exception ex)
                {

                }
            }
        }
    }
}
