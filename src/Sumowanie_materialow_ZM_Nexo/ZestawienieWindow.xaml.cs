/*
 * Shows a summary of items in a data grid and lets the user switch between two lists supplied by
 * the caller: one already converted to base units and one as given. The checkbox handlers swap
 * which list the grid shows, and double-clicking a column header sorts both lists by that column
 * so the order survives a switch. Each column keeps its own direction flag, flipped after every
 * sort. Export writes the base-unit list to an .xlsx file chosen in a save dialog, whichever list
 * is displayed.
 */
using Microsoft.Win32;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Nexo_Import_Towarow_XLS
{
  public partial class ZestawienieWindow : Window
  {
    /// <summary>
    /// Items as passed in, shown when the base-unit checkbox is cleared; sorting replaces this
    /// reference with a new sorted list.
    /// </summary>
    public List<DgvRowAsortyment> list = new List<DgvRowAsortyment>();

    /// <summary>
    /// Items converted to base units; shown by default and the only list written by export.
    /// </summary>
    public List<DgvRowAsortyment> listWPodstawowejJm = new List<DgvRowAsortyment>();

    /// <summary>
    /// Per-column sort directions: true means the next double-click sorts ascending; each flips
    /// independently, so returning to a column after sorting another continues its own alternation.
    /// </summary>
    bool SymbolAsc = true;
    bool NazwaAsc = true;
    bool IloscZamAsc = true;
    bool IloscZamJmAsc = true;
    bool IloscNaStanieAsc = true;
    bool IloscBrakujacaAsc = true;

    public ZestawienieWindow(List<DgvRowAsortyment> list, List<DgvRowAsortyment> listPrzeliczona)
    {
      InitializeComponent();

      this.list = list;
      listWPodstawowejJm = listPrzeliczona;

      // Clearing ItemsSource first makes the grid rebuild its rows even when the same list
      // instance is assigned again; the same pattern is used wherever the source changes.
      this.dgv.ItemsSource = null;
      this.dgv.ItemsSource = listWPodstawowejJm;

      // Starts in base-unit mode to match the list just bound.
      checkBoxZbijajDoPodstJm.IsChecked = true;
    }

    #region FORMCONTROLS
    /// <summary>
    /// Builds the workbook in memory first; if the save dialog is cancelled nothing is written, and
    /// any exception from building or saving is shown in an error box.
    /// </summary>
    private void labelEksportuj_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        ExcelPackage excel = new ExcelPackage();
        ExcelWorksheet sheet = excel.Workbook.Worksheets.Add("Raport");

        sheet.Cells[1, 1].Value = "Lp.";
        sheet.Cells[1, 2].Value = "Symbol";
        sheet.Cells[1, 3].Value = "Nazwa";
        sheet.Cells[1, 4].Value = "Ilość zamówiona";
        sheet.Cells[1, 5].Value = "J.m.";
        sheet.Cells[1, 6].Value = "Ilość dostępna";
        sheet.Cells[1, 7].Value = "Ilość pozostała";



        // Row 1 holds headers, so item i goes to row i + 2 with a 1-based position as text: the
        // first item lands in row 2 with "1".
        for (int i = 0; i < listWPodstawowejJm.Count; i++)
        {
          sheet.Cells[i + 2, 1].Value = (i + 1).ToString();
          sheet.Cells[i + 2, 2].Value = listWPodstawowejJm[i].Symbol;
          sheet.Cells[i + 2, 3].Value = listWPodstawowejJm[i].Nazwa;
          sheet.Cells[i + 2, 4].Value = listWPodstawowejJm[i].IloscZamowiona;
          sheet.Cells[i + 2, 5].Value = listWPodstawowejJm[i].IloscZamowionaJm;
          sheet.Cells[i + 2, 6].Value = listWPodstawowejJm[i].IloscNaStanie;
          sheet.Cells[i + 2, 7].Value = listWPodstawowejJm[i].IloscBrakujaca;
        }

        // Uses the Windows Forms save dialog; the .xlsx filter and default file name are only
        // suggestions the user can change.
        var saveFilePicker = new System.Windows.Forms.SaveFileDialog();
        saveFilePicker.Filter = "Excel|*.xlsx";
        saveFilePicker.Title = "Zapisz zestawienie";
        saveFilePicker.FileName = "Zestawienie asortymentu ZM";

        if (saveFilePicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          excel.SaveAs(new FileInfo(saveFilePicker.FileName));
          MessageBox.Show("Zestawienie zostało zapisane pomyślnie", "Zapisano", MessageBoxButton.OK, MessageBoxImage.Information);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Wystąpił błąd", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Header captions are matched as literal text, so changing a column's caption stops its sort;
    /// unmatched captions do nothing.
    /// </summary>
    private void DataGridColumnHeader_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      DataGridColumnHeader header = sender as DataGridColumnHeader;

      if (!(header is null))
      {
        // Exceptions are swallowed; a header with null Content throws at the first comparison and
        // changes nothing.
        try
        {
          // Both lists are sorted by the same key so switching the checkbox keeps the order; the
          // grid is then rebound to whichever list the checkbox selects.
          if (header.Content.ToString() == "Symbol")
          {
            if (SymbolAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.Symbol).ToList();
              list = list.OrderBy(x => x.Symbol).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.Symbol).ToList();
              list = list.OrderByDescending(x => x.Symbol).ToList();
            }

            SymbolAsc = !SymbolAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
          else if (header.Content.ToString() == "Nazwa")
          {
            if (NazwaAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.Nazwa).ToList();
              list = list.OrderBy(x => x.Nazwa).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.Nazwa).ToList();
              list = list.OrderByDescending(x => x.Nazwa).ToList();
            }

            NazwaAsc = !NazwaAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
          else if (header.Content.ToString() == "Ilość zamówiona")
          {
            if (IloscZamAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.IloscZamowiona).ToList();
              list = list.OrderBy(x => x.IloscZamowiona).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.IloscZamowiona).ToList();
              list = list.OrderByDescending(x => x.IloscZamowiona).ToList();
            }

            IloscZamAsc = !IloscZamAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
          else if (header.Content.ToString() == "J.m.")
          {
            // The J.m. column is tied to IloscZamowionaJm and has its own flag, IloscZamJmAsc.
            if (IloscZamJmAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.IloscZamowionaJm).ToList();
              list = list.OrderBy(x => x.IloscZamowionaJm).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.IloscZamowionaJm).ToList();
              list = list.OrderByDescending(x => x.IloscZamowionaJm).ToList();
            }

            IloscZamJmAsc = !IloscZamJmAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
          else if (header.Content.ToString() == "Ilość dostępna")
          {
            // Ilość dostępna sorts by IloscNaStanie and Ilość pozostała by IloscBrakujaca,
            // matching the export column order.
            if (IloscNaStanieAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.IloscNaStanie).ToList();
              list = list.OrderBy(x => x.IloscNaStanie).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.IloscNaStanie).ToList();
              list = list.OrderByDescending(x => x.IloscNaStanie).ToList();
            }

            IloscNaStanieAsc = !IloscNaStanieAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
          else if (header.Content.ToString() == "Ilość pozostała")
          {
            if (IloscBrakujacaAsc)
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderBy(x => x.IloscBrakujaca).ToList();
              list = list.OrderBy(x => x.IloscBrakujaca).ToList();
            }
            else
            {
              listWPodstawowejJm = listWPodstawowejJm.OrderByDescending(x => x.IloscBrakujaca).ToList();
              list = list.OrderByDescending(x => x.IloscBrakujaca).ToList();
            }

            IloscBrakujacaAsc = !IloscBrakujacaAsc;

            this.dgv.ItemsSource = null;
            this.dgv.ItemsSource = checkBoxZbijajDoPodstJm.IsChecked == true ? listWPodstawowejJm : list;
          }
        }
        catch (Exception)
        {

        }
      }
    }

    /// <summary>
    /// Shows the base-unit list; paired with the Unchecked handler below, which shows the
    /// unconverted list.
    /// </summary>
    private void checkBoxZbijajDoPodstJm_Checked(object sender, RoutedEventArgs e)
    {
      this.dgv.ItemsSource = null;
      this.dgv.ItemsSource = listWPodstawowejJm;
    }

    private void checkBoxRozbijZbijajDoPodstJm_Unchecked(object sender, RoutedEventArgs e)
    {
      this.dgv.ItemsSource = null;
      this.dgv.ItemsSource = list;
    }
    #endregion
  }
}
