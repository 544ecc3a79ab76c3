/*
 * Grid row for one order line, pairing the ordered amount with stock and a conversion to the base
 * unit.
 */
namespace Nexo_Import_Towarow_XLS
{
  public class DgvRowAsortyment
  {
    public int Id { get; set; }
    public string Symbol { get; set; }
    public string Nazwa { get; set; }
    public decimal IloscZamowiona { get; set; }
    public string IloscZamowionaJm { get; set; }
    public decimal IloscNaStanie { get; set; }
    /// <summary>
    /// Stock minus ordered, in whatever units each was given; negative means a shortfall, e.g.
    /// stock 3 and ordered 5 gives -2.
    /// </summary>
    public decimal IloscBrakujaca { get { return IloscNaStanie - IloscZamowiona; } }

    /// <summary>Ile jednostek podstawowych to jedna jednostka pozycji.</summary>
    public decimal Przelicznik { get; set; }
    public string JmPodst { get; set; }

    /// <summary>
    /// Converts to base units, e.g. 2 packs with Przelicznik 12 gives 24.
    /// </summary>
    public decimal PobierzIloscPrzeliczona()
    {
      return IloscZamowiona * Przelicznik;
    }

    public string PobierzJmPodst()
    {
      return JmPodst;
    }
  }
}
