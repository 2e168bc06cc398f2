/*
 * Declares desk control: whether a desk is detected and its name, starting a move by direction or
 * to a work position, stopping, and saving the current position as a work position.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public interface IDeskService
    {
        /// <summary>
        /// Raised when a desk is detected or lost.
        /// </summary>
        event EventHandler OnUpdateDeskType;

        bool IsDeskDetected { get; }
        string DeskName { get; }

        void StartMoving(Direction direction);
        void StartMoving(WorkPosition position);
        void StopMoving();
        void StoreCurrentPositionAs(WorkPosition position);
    }
}
