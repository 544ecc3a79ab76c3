/*
 * Status picker entry; Id is the list position and IdNexo the status's real identifier.
 */
namespace Nexo_Import_Towarow_XLS.AiT
{
  public class StatusDokumentu
  {
    public int Id { get; set; }
    public string Nazwa { get; set; }
    public int IdNexo { get; set; }
  }
}
