/*
 * Plain mutable holder for one document record: six settable properties, including a decimal value
 * and a boolean flag, and no logic.
 */
using System;

namespace Nexo_Import_Towarow_XLS
{
  public class DgvRowDokument
  {
    public int Id { get; set; }
    public string Numer { get; set; }
    public DateTime DataWystawienia { get; set; }
    public string Kontrahent { get; set; }
    public decimal Wartosc { get; set; }
    public bool Zaznaczony { get; set; }
  }
}
