namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages
{
    /// <summary>
    /// One exercise of the catalogue. Two instances are equal when their Ids are, so a stored
    /// selection matches the loaded catalogue.
    /// </summary>
    public class Excersise
    {
        public int Id { get; set; }
        public ExcersiseType Type { get; set; }
        public string GetTitle { get; set; } = string.Empty;
        public string GetExplanation { get; set; } = string.Empty;

        public override bool Equals(object? obj) => obj is Excersise other && other.Id == Id;

        public override int GetHashCode() => Id;
    }
}
