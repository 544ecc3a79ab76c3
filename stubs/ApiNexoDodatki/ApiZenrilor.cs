// Stand-in for the vendor's ApiNexoDodatki library and its licence and log server, which cannot be reached here.
// The licence is always refused; the log and the version info live in files in the program's data folder.
using System;
using System.IO;

namespace ApiNexoDodatki
{
  public class DaneProgramu
  {
    public string Symbol { get; set; }
    public string Wersja { get; set; }
    public string Nazwa { get; set; }
  }

  public class Licencja
  {
    public string Klucz { get; set; }
    public DateTime WaznaDo { get; set; }
    public DateTime DataDzis { get; set; }
    public bool Zablokowana { get; set; }
  }

  public class ApiZenrilor
  {
    private readonly string sciezkaDoDanych;

    public ApiZenrilor(string sciezkaDoDanych)
    {
      this.sciezkaDoDanych = sciezkaDoDanych;
    }

    /// <summary>Serwer licencji nie jest dostępny: licencja bez klucza, czyli zawsze odmowa.</summary>
    public Licencja PobierzLicencjeNexo(string nip, string symbol, string klucz, bool demo)
    {
      return new Licencja() { DataDzis = DateTime.Today };
    }

    public string GetPublicIP()
    {
      throw new InvalidOperationException("Usługa podająca publiczny adres IP nie jest dostępna.");
    }

    public void WyslijLog(string symbol, string nip, string wersja, string ip, string host, string baza)
    {
      Directory.CreateDirectory(sciezkaDoDanych);
      File.AppendAllText(Path.Combine(sciezkaDoDanych, "log.txt"),
        string.Join(";", DateTime.Now.ToString("s"), symbol, nip, wersja, ip, host, baza) + Environment.NewLine);
    }

    /// <summary>Informacje o wersjach z pliku wersja.txt (najnowsza wersja w pierwszej linii), null gdy go nie ma.</summary>
    public string[] PobierzInfoOWersji()
    {
      string plik = Path.Combine(sciezkaDoDanych, "wersja.txt");
      return File.Exists(plik) ? File.ReadAllLines(plik) : null;
    }
  }
}
