using System.Collections.ObjectModel;

namespace UI.Core.Factory.Controls.Models
{
    /// <summary>
    /// The IO items that the IO generator has created, shared by every custom IO control.
    /// </summary>
    public class IoModel
    {
        public ObservableCollection<IoTrackItem> Items { get; } = new ObservableCollection<IoTrackItem>();
    }
}
