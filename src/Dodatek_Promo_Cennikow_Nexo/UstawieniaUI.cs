/*
 * Shared static state for a document list: filter values for date range, warehouse and status,
 * plus per-column sort-direction flags that all start as true.
 */
using System;

namespace Nexo_Import_Towarow_XLS
{
  public static class UstawieniaUI
  {
    public static DateTime Filtr_DataOd { get; set; }
    public static DateTime Filtr_DataDo { get; set; }
    public static AiT.Magazyn Filtr_Magazyn { get; set; }
    public static AiT.StatusDokumentu Filtr_Status { get; set; }

    public static bool DataAsc = true;
    public static bool NumerAsc = true;
    public static bool KontrahentAsc = true;
    public static bool WartoscAsc = true;

  }
}
