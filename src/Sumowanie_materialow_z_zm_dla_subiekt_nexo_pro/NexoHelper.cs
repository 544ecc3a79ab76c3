/*
 * Static wrapper around one API session: UruchomSfere opens and logs in, the query methods read
 * from the shared sfera field, and ZakonczSfere disposes it. UruchomSfere must succeed before any
 * query; WczytajZM also needs zpmManager, set only after login.
 */
using InsERT.Moria.API;
using InsERT.Moria.Klienci;
using InsERT.Mox.ObiektyBiznesowe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nexo_Import_Towarow_XLS
{
  public static class NexoHelper
  {
    public static Uchwyt sfera;
    public static Menedzer<Dokument> zpmManager;

    public static void UruchomSfere(string serwer, string baza, string loginNexo, string hasloNexo, bool autentykacja, string bazaUser, string bazaPassword)
    {
      sfera = Uchwyt.Uruchom(serwer, baza, autentykacja, bazaUser, bazaPassword);
      // On a failed login the session is disposed first so sfera is left null, then the error
      // names the operator.
      if (!sfera.Zaloguj(loginNexo, hasloNexo))
      {
        ZakonczSfere();
        throw new Exception("Nie udało się zalogować do Subiekta nexo jako \"" + loginNexo + "\". Sprawdź nazwę i hasło operatora.");
      }
      zpmManager = sfera.PodajObiektTypu<Menedzer<Dokument>>();
    }

    public static void ZakonczSfere()
    {
      sfera?.Dispose();
      sfera = null;
    }

    public static List<AiT.StatusDokumentu> StatusyZPM()
    {
      // Entry 0, "Wszystkie", stands for no status filter.
      var statusy = new List<AiT.StatusDokumentu>() { new AiT.StatusDokumentu() { Id = 0, Nazwa = "Wszystkie", IdNexo = 0 } };
      foreach (var status in sfera.PodajObiektTypu<Menedzer<StatusDokumentu>>().Dane.Wszystkie().ToList())
      {
        // Id is the list position, so real statuses get 1, 2, 3 in load order while IdNexo keeps
        // the real identifier.
        statusy.Add(new AiT.StatusDokumentu() { Id = statusy.Count, Nazwa = status.Nazwa, IdNexo = status.Id });
      }
      return statusy;
    }

    public static List<AiT.Magazyn> Magazyny()
    {
      // Entry 0 means all warehouses; real ones keep their own Id, which PobierzStan compares
      // against.
      var magazyny = new List<AiT.Magazyn>() { new AiT.Magazyn() { Id = 0, Symbol = "Wszystkie" } };
      magazyny.AddRange(sfera.PodajObiektTypu<Menedzer<Magazyn>>().Dane.Wszystkie()
        .Select(x => new AiT.Magazyn() { Id = x.Id, Symbol = x.Symbol }));
      return magazyny;
    }

    public static List<DgvRowAsortyment> WczytajZM(int id)
    {
      var dokument = zpmManager.Dane.Wszystkie().FirstOrDefault(x => x.Id == id);
      if (dokument == null)
      {
        throw new Exception("Nie znaleziono dokumentu o identyfikatorze " + id);
      }
      return dokument.Pozycje.Select(x => new DgvRowAsortyment()
      {
        Id = x.Asortyment.Id,
        Symbol = x.Asortyment.Symbol,
        Nazwa = x.Asortyment.Nazwa,
        IloscZamowiona = x.Ilosc,
        IloscZamowionaJm = x.Jednostka,
        Przelicznik = x.Przelicznik,
        JmPodst = x.Asortyment.JednostkaPodstawowa
      }).ToList();
    }

    public static decimal PobierzStan(int idAsortymentu)
    {
      var stany = sfera.PodajObiektTypu<Menedzer<StanMagazynowy>>().Dane.Wszystkie().Where(x => x.AsortymentId == idAsortymentu);
      // A null filter or the Id 0 "Wszystkie" entry sums every warehouse, since null?.Id > 0 is
      // false; no matching rows sum to 0.
      if (UstawieniaUI.Filtr_Magazyn?.Id > 0)
      {
        stany = stany.Where(x => x.MagazynId == UstawieniaUI.Filtr_Magazyn.Id);
      }
      return stany.Sum(x => x.Ilosc);
    }

    public static bool CzyNipPoprawny(string nip)
    {
      string nipFirmy = sfera.PodajObiektTypu<IPodmioty>().ZnajdzMojaFirme().Dane.NIPSformatowany;
      // Dashes and spaces are stripped on both sides, so "123-45" matches "123 45"; blank input,
      // or a company with no NIP, never matches.
      return !string.IsNullOrWhiteSpace(nip) && nip.Replace("-", "").Replace(" ", "") == nipFirmy?.Replace("-", "").Replace(" ", "");
    }
  }
}
