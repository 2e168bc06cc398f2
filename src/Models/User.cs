/*
 * Minimal user record holding an integer id and a name.
 */
namespace TelroRo.Models
{
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
