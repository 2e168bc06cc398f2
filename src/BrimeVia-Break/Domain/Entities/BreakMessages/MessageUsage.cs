namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages
{
    /// <summary>
    /// What a macro break advice with this message number shows and does.
    /// </summary>
    public class MessageUsage
    {
        public MessageUsage(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
        public bool UseDesk { get; set; }
        public bool UseExcersise { get; set; }
        public bool UseMessage { get; set; }
    }
}
