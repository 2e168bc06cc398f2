namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages
{
    /// <summary>
    /// The group of exercises shown with the macro break advice of this number.
    /// </summary>
    public class FitCoachMessage
    {
        public int Id { get; set; }
        public List<Excersise> Excersises { get; set; } = new();
    }
}
