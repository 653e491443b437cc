/*
 * An ObservableCollection that relays its items' PropertyChanged. Each collection change hooks
 * added items and unhooks removed ones, and an item change raises ItemPropertyChanged with the
 * collection as sender and args carrying the item and property name. The constraint on T
 * guarantees every item supports PropertyChanged.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Bricks.Silverlight
{
    public class ObservableNotifiableCollection<T> :  ObservableCollection<T> where T : INotifyPropertyChanged
    {

        /// <summary>
        /// This is a delegate field rather than an event, so assigning to it replaces any handler
        /// already set.
        /// </summary>
        public ItemPropertyChangedEventHandler ItemPropertyChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            base.OnCollectionChanged(args);
            INotifyPropertyChanged inpc;

            // Replace lists the new item in NewItems and the old one in OldItems, so they are
            // hooked and unhooked. For Move both lists hold the same item, so the two steps cancel
            // and its earlier hook remains.
            if (args.NewItems != null)
            {
                foreach (object i in args.NewItems)
                {
                    // The cast always succeeds because T is constrained to INotifyPropertyChanged.
                    inpc = (INotifyPropertyChanged)i;
                    inpc.PropertyChanged += OnItemPropertyChanged;
                }
            }
            if (args.OldItems != null)
            {
                foreach (object i in args.OldItems)
                {
                    inpc = (INotifyPropertyChanged)i;
                    inpc.PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Clear raises a Reset that carries no OldItems, so the items are unhooked here first.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            base.ClearItems();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // With no handler set, item changes are dropped.
            if (ItemPropertyChanged != null)
                ItemPropertyChanged(this, new ItemPropertyChangedEventArgs(sender, args.PropertyName));
        }

    }

    /// <summary>
    /// Adds the changed item to the property name carried by the base args.
    /// </summary>
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private object item;
        public ItemPropertyChangedEventArgs(object item, string propertyName)
            : base(propertyName)
        {
            this.item = item;
        }

        public object Item
        {
            get { return this.item; }
        }        
    }
}
