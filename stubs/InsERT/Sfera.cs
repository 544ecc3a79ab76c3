// Stand-in for the InsERT nexo Sfera SDK (the host program's API) and the Subiekt nexo PRO database that it opens.
// Only what the program calls. The data lives in memory, per database name; BazaNexo.Utworz puts it there.
using InsERT.Moria.Klienci;
using InsERT.Mox.ObiektyBiznesowe;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace InsERT.Moria.API
{
  /// <summary>
  /// Uchwyt uruchomionej Sfery: jedna baza danych, jeden zalogowany operator.
  /// </summary>
  public class Uchwyt : IDisposable
  {
    private BazaNexo baza;
    private SqlConnection polaczenie;
    private bool zalogowany;

    public static Uchwyt Uruchom(string serwer, string nazwaBazy, bool autentykacjaWindows, string uzytkownik, string haslo)
    {
      var dane = new SqlConnectionStringBuilder() { DataSource = serwer, InitialCatalog = nazwaBazy, IntegratedSecurity = autentykacjaWindows };
      if (!autentykacjaWindows)
      {
        dane.UserID = uzytkownik ?? "";
        dane.Password = haslo ?? "";
      }
      if (nazwaBazy == null || !BazaNexo.Bazy.TryGetValue(nazwaBazy, out BazaNexo baza))
      {
        throw new InvalidOperationException("Nie można połączyć się z bazą danych \"" + nazwaBazy + "\" na serwerze \"" + serwer + "\".");
      }
      return new Uchwyt() { baza = baza, polaczenie = new SqlConnection(dane.ConnectionString) };
    }

    public bool Zaloguj(string operatorNexo, string haslo)
    {
      zalogowany = operatorNexo != null && baza.Operatorzy.TryGetValue(operatorNexo, out string h) && h == (haslo ?? "");
      return zalogowany;
    }

    public DbConnection PodajPolaczenie()
    {
      return polaczenie;
    }

    public T PodajObiektTypu<T>()
    {
      if (!zalogowany)
      {
        throw new InvalidOperationException("Sfera nie jest uruchomiona lub operator nie jest zalogowany.");
      }
      return new object[] { baza.Dokumenty, baza.Magazyny, baza.Statusy, baza.Stany, new Podmioty(baza) }.OfType<T>().First();
    }

    public void Dispose()
    {
      zalogowany = false;
      polaczenie?.Dispose();
    }

    private class Podmioty : IPodmioty
    {
      private readonly BazaNexo baza;
      public Podmioty(BazaNexo baza) { this.baza = baza; }

      public ObiektBiznesowy<Podmiot> ZnajdzMojaFirme()
      {
        if (baza.MojaFirma == null)
        {
          throw new InvalidOperationException("W bazie nie określono własnej firmy.");
        }
        return new ObiektBiznesowy<Podmiot>(baza.MojaFirma);
      }
    }
  }
}

namespace InsERT.Moria.Klienci
{
  public interface IPodmioty
  {
    ObiektBiznesowy<Podmiot> ZnajdzMojaFirme();
  }
}

namespace InsERT.Mox.ObiektyBiznesowe
{
  /// <summary>
  /// Baza danych Subiekta nexo PRO w pamięci, pod swoją nazwą.
  /// </summary>
  public class BazaNexo
  {
    internal static readonly Dictionary<string, BazaNexo> Bazy = new Dictionary<string, BazaNexo>();

    public static BazaNexo Utworz(string nazwa)
    {
      return Bazy[nazwa] = new BazaNexo();
    }

    public Dictionary<string, string> Operatorzy { get; } = new Dictionary<string, string>();
    public Podmiot MojaFirma { get; set; }
    /// <summary>Dokumenty ZM z ich pozycjami.</summary>
    public Menedzer<Dokument> Dokumenty { get; } = new Menedzer<Dokument>();
    public Menedzer<Magazyn> Magazyny { get; } = new Menedzer<Magazyn>();
    /// <summary>Statusy dokumentów ZM.</summary>
    public Menedzer<StatusDokumentu> Statusy { get; } = new Menedzer<StatusDokumentu>();
    public Menedzer<StanMagazynowy> Stany { get; } = new Menedzer<StanMagazynowy>();
  }

  public class Menedzer<T>
  {
    public ZbiorDanych<T> Dane { get; } = new ZbiorDanych<T>();
  }

  public class ZbiorDanych<T> : List<T>
  {
    public IQueryable<T> Wszystkie()
    {
      return this.AsQueryable();
    }
  }

  public class ObiektBiznesowy<T>
  {
    public ObiektBiznesowy(T dane) { Dane = dane; }
    public T Dane { get; }
  }

  public class Dokument
  {
    public int Id { get; set; }
    public DateTime DataWprowadzenia { get; set; }
    public int MagazynId { get; set; }
    public int StatusDokumentuId { get; set; }
    public Numer NumerWewnetrzny { get; set; }
    public Podmiot Podmiot { get; set; }
    public WartoscDokumentu Wartosc { get; set; }
    public List<PozycjaDokumentu> Pozycje { get; } = new List<PozycjaDokumentu>();
  }

  public class Numer { public string PelnaSygnatura { get; set; } }
  public class WartoscDokumentu { public decimal BruttoPoRabacie { get; set; } }
  public class Podmiot
  {
    public string NazwaSkrocona { get; set; }
    public string NIPSformatowany { get; set; }
  }

  public class PozycjaDokumentu
  {
    public Asortyment Asortyment { get; set; }
    public decimal Ilosc { get; set; }
    /// <summary>Symbol jednostki miary pozycji.</summary>
    public string Jednostka { get; set; }
    /// <summary>Ile jednostek podstawowych asortymentu to jedna jednostka pozycji.</summary>
    public decimal Przelicznik { get; set; } = 1;
  }

  public class Asortyment
  {
    public int Id { get; set; }
    public string Symbol { get; set; }
    public string Nazwa { get; set; }
    public string JednostkaPodstawowa { get; set; }
  }

  public class Magazyn
  {
    public int Id { get; set; }
    public string Symbol { get; set; }
  }

  public class StatusDokumentu
  {
    public int Id { get; set; }
    public string Nazwa { get; set; }
  }

  public class StanMagazynowy
  {
    public int AsortymentId { get; set; }
    public int MagazynId { get; set; }
    public decimal Ilosc { get; set; }
  }
}
