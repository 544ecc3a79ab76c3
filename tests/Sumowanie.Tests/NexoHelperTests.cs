/*
 * Tests NexoHelper against an in-memory company database that the constructor fills and then opens
 * through UruchomSfere with the operator and password set there. xUnit makes a new instance for
 * each test, so BazaNexo.Utworz replaces the database named Firma every time. NexoHelper and
 * UstawieniaUI are used statically, so their state outlives a test; Dispose therefore ends the
 * session and clears the warehouse filter.
 */
using InsERT.Mox.ObiektyBiznesowe;
using Nexo_Import_Towarow_XLS;
using System;
using System.Linq;
using Xunit;

namespace Sumowanie.Tests
{
  public class NexoHelperTests : IDisposable
  {
    private readonly BazaNexo baza = BazaNexo.Utworz("Firma");

    public NexoHelperTests()
    {
      // The operator name maps to its password; the constructor logs in with this pair, and the
      // startup test passes a different password to get a refusal.
      baza.Operatorzy["Szef"] = "tajne";
      // CzyNipPoprawny is tested against this formatted NIP, both with and without the dashes.
      baza.MojaFirma = new Podmiot() { NazwaSkrocona = "Firma", NIPSformatowany = "123-456-32-18" };
      baza.Magazyny.Dane.Add(new Magazyn() { Id = 1, Symbol = "MAG" });
      baza.Magazyny.Dane.Add(new Magazyn() { Id = 2, Symbol = "HURT" });
      baza.Statusy.Dane.Add(new StatusDokumentu() { Id = 7, Nazwa = "Nowe" });
      baza.Statusy.Dane.Add(new StatusDokumentu() { Id = 9, Nazwa = "Zrealizowane" });

      var deska = new Asortyment() { Id = 10, Symbol = "DESKA", Nazwa = "Deska", JednostkaPodstawowa = "szt." };
      var klej = new Asortyment() { Id = 20, Symbol = "KLEJ", Nazwa = "Klej", JednostkaPodstawowa = "kg" };
      var zm = new Dokument() { Id = 5, NumerWewnetrzny = new Numer() { PelnaSygnatura = "ZM 1/2026" } };
      // Three packages with a factor of 12 give 36 base units (szt.) in the conversion test; the
      // glue position keeps the default factor of 1, so it stays 2.5 kg.
      zm.Pozycje.Add(new PozycjaDokumentu() { Asortyment = deska, Ilosc = 3, Jednostka = "paczka", Przelicznik = 12 });
      zm.Pozycje.Add(new PozycjaDokumentu() { Asortyment = klej, Ilosc = 2.5m, Jednostka = "kg" });
      baza.Dokumenty.Dane.Add(zm);
      // Article 10 has 40 in warehouse 1 and 6 in warehouse 2, so its expected stock is 46 with no
      // filter and 6 with HURT.
      baza.Stany.Dane.Add(new StanMagazynowy() { AsortymentId = 10, MagazynId = 1, Ilosc = 40 });
      baza.Stany.Dane.Add(new StanMagazynowy() { AsortymentId = 10, MagazynId = 2, Ilosc = 6 });
      baza.Stany.Dane.Add(new StanMagazynowy() { AsortymentId = 20, MagazynId = 1, Ilosc = 1 });

      NexoHelper.UruchomSfere("(local)\\INSERTNEXO", "Firma", "Szef", "tajne", true, "", "");
    }

    public void Dispose()
    {
      NexoHelper.ZakonczSfere();
      UstawieniaUI.Filtr_Magazyn = null;
    }

    [Fact]
    public void FilterLists_StartWithWszystkie_ThenNexoEntries()
    {
      var magazyny = NexoHelper.Magazyny();
      // Entry 0, named Wszystkie, comes first, then the warehouses in the order they were added.
      Assert.Equal(new[] { "Wszystkie", "MAG", "HURT" }, magazyny.Select(x => x.Symbol));
      Assert.Equal(new[] { 0, 1, 2 }, magazyny.Select(x => x.Id));

      var statusy = NexoHelper.StatusyZPM();
      Assert.Equal(new[] { "Wszystkie", "Nowe", "Zrealizowane" }, statusy.Select(x => x.Nazwa));
      Assert.Equal(new[] { 0, 7, 9 }, statusy.Select(x => x.IdNexo));
    }

    [Fact]
    public void WczytajZM_GivesPositionsInTheirUnitsAndInTheBaseUnit_WithStock()
    {
      var pozycje = NexoHelper.WczytajZM(5);

      var deska = pozycje.Single(x => x.Id == 10);
      Assert.Equal(("DESKA", 3m, "paczka"), (deska.Symbol, deska.IloscZamowiona, deska.IloscZamowionaJm));
      Assert.Equal((36m, "szt."), (deska.PobierzIloscPrzeliczona(), deska.PobierzJmPodst()));
      var klej = pozycje.Single(x => x.Id == 20);
      Assert.Equal((2.5m, "kg"), (klej.PobierzIloscPrzeliczona(), klej.PobierzJmPodst()));

      deska.IloscNaStanie = NexoHelper.PobierzStan(deska.Id);
      Assert.Equal(46m, deska.IloscNaStanie);
      Assert.Equal(43m, deska.IloscBrakujaca);

      UstawieniaUI.Filtr_Magazyn = NexoHelper.Magazyny().Single(x => x.Symbol == "HURT");
      Assert.Equal(6m, NexoHelper.PobierzStan(10));

      // No document has Id 404, so reading it must fail.
      Assert.ThrowsAny<Exception>(() => NexoHelper.WczytajZM(404));
    }

    [Fact]
    public void CzyNipPoprawny_TakesTheCompanysNipOnly()
    {
      Assert.True(NexoHelper.CzyNipPoprawny("1234563218"));
      Assert.True(NexoHelper.CzyNipPoprawny("123-456-32-18"));
      Assert.False(NexoHelper.CzyNipPoprawny("9876543210"));
      Assert.False(NexoHelper.CzyNipPoprawny(""));
    }

    [Fact]
    public void UruchomSfere_Throws_ForAnUnknownDatabaseOrAWrongOperator()
    {
      // Nieznana was never created with BazaNexo.Utworz, so the stub's Uruchom throws before any
      // login.
      Assert.ThrowsAny<Exception>(() => NexoHelper.UruchomSfere("(local)\\INSERTNEXO", "Nieznana", "Szef", "tajne", true, "", ""));
      var ex = Assert.ThrowsAny<Exception>(() => NexoHelper.UruchomSfere("(local)\\INSERTNEXO", "Firma", "Szef", "zle", false, "sa", "x"));
      Assert.Contains("Szef", ex.Message);
    }
  }
}
