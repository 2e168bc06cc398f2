/*
 * Wraps an Excersise for binding, copying its type, title and explanation once in the constructor,
 * while Id and Exercise still read through to the wrapped object. Only IsSelected changes
 * afterwards, and it raises a change notification.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using TelroRo.ViewModels;

namespace TelroRo.Models
{
    public class ExerciseView : BaseViewModel
    {
        private readonly Excersise _exercise;
        private ExcersiseType? _type;
        private string _title = string.Empty;
        private string _explanation = string.Empty;
        private bool _isSelected;

        public ExerciseView(Excersise exercise)
        {
            _exercise = exercise;
            // These are snapshots, so later changes to the wrapped exercise's type, title or
            // explanation do not show here.
            _type = exercise.Type;
            _title = exercise.GetTitle;
            _explanation= exercise.GetExplanation;
        }

        public int Id => _exercise.Id;

        public Excersise Exercise => _exercise;

        public string Type => _type.ToString() ?? "";

        public string Title => _title;

        public string Explanation => _explanation;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // Raised on every set, even when the value is unchanged, so bound selection
                // visuals refresh.
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
