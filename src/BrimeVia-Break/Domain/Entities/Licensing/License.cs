/*
 * Licence data: expiry, a quantity and the customer. Customer and its strings default to empty
 * instances rather than null, so readers need no null checks.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Licensing
{
    public class License
    {
        public DateTime Expiration { get; set; }
        public Customer Customer { get; set; } = new();
        public int Quantity { get; set; }
    }

    public class Customer
    {
        public string Company { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
    }
}
