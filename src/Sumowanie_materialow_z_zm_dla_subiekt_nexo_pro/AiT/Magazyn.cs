/*
 * Warehouse picker entry; Id 0 with Symbol "Wszystkie" stands for all warehouses.
 */
namespace Nexo_Import_Towarow_XLS.AiT
{
  public class Magazyn
  {
    public int Id { get; set; }
    public string Symbol { get; set; }
  }
}
