/*
 * Declares a delegate type for handlers of item property change events.
 */
namespace Bricks.Silverlight
{
    public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs args);
}
