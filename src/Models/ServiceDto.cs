/*
 * Purchasable service entry with id, name, label, price, size and an integer service type.
 */
namespace Cytanix.Models
{
    public class ServiceDto
    {
        public int serviceid { get; set; }
        public string servicename { get; set; }
        public string label { get; set; }
        public double price { get; set; }
        public int servicetype { get; set; }
        public double size { get; set; }
    }
}
