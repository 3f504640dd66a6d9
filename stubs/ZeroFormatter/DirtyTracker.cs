// Stand-in for the ZeroFormatter library: DirtyTracker, the change flag shared by a lazily decoded record and its parents.
namespace ZeroFormatter
{
    /// <summary>
    /// Records whether a lazily decoded record was changed since it was read. A child tracker marks
    /// every ancestor dirty too, so an enclosing record stops copying its stale original bytes.
    /// </summary>
    public class DirtyTracker
    {
        readonly DirtyTracker parent;
        bool isDirty;

        internal DirtyTracker()
            : this(null)
        {
        }

        DirtyTracker(DirtyTracker parent)
        {
            this.parent = parent;
        }

        public bool IsDirty
        {
            get { return isDirty; }
        }

        public void Dirty()
        {
            for (var tracker = this; tracker != null && !tracker.isDirty; tracker = tracker.parent)
            {
                tracker.isDirty = true;
            }
        }

        public DirtyTracker CreateChild()
        {
            return new DirtyTracker(this);
        }
    }
}
