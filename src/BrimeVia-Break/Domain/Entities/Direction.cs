/*
 * Two possible directions, Up and Down; no other values exist.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities
{
    public enum Direction
    {
        Up,
        Down
    }
}
