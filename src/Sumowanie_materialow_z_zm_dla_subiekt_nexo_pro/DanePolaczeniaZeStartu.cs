/*
 * Static store for server, database, SQL login and operator credentials that the start window
 * fills in on each launch attempt, readable process-wide until overwritten.
 */
namespace Nexo_Import_Towarow_XLS
{
  public static class DanePolaczeniaZeStartu
  {
    public static string Serwer { get; set; }
    public static string Baza { get; set; }
    public static string LoginNexo { get; set; }
    public static string HasloNexo { get; set; }
    /// <summary>Autentykacja Windows (true) lub SQL (BazaUser, BazaPassword).</summary>
    public static bool Autentykacja { get; set; }
    public static string BazaUser { get; set; }
    public static string BazaPassword { get; set; }
  }
}
