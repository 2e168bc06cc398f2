/*
 * Plain record pairing an integer id and activity name with a timestamp.
 */
namespace TelroRo.Models
{
    public class ActivityLog
    {
        public int Id { get; set; }
        public string ActivityName { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
