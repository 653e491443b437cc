/*
 * A canvas that, once loaded outside the designer, holds one jittered-outline rectangle sized to
 * the canvas's own Width and Height. All instances share one static timer, which the first loaded
 * instance creates with a one-second interval. A static list records loaded instances: Loaded adds
 * an entry and Unloaded removes one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


namespace Bricks.Silverlight.Controls
{
	public class ctlTremblingCanvas : Canvas
	{

        /// <summary>
        /// The timer is created once, by whichever instance loads first, and nothing in this class
        /// stops it.
        /// </summary>
        private static DispatcherTimer timer;
        private static readonly List<ctlTremblingCanvas> observers;

        static ctlTremblingCanvas()
		{
            timer = null; 
            observers = new List<ctlTremblingCanvas>();
		}

		public ctlTremblingCanvas()
		{
            // In the designer no handlers are attached, so nothing is registered or drawn.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {

                Loaded += ctlTremblingCanvas_Loaded;
                Unloaded += ctlTremblingCanvas_Unloaded;
            }
        }

        void ctlTremblingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            if (timer == null)
            {
                timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 1000) }; // 1000 millisec
                timer.Tick += timer_Tick;
                timer.Start();
            }

            // The list accepts duplicates, so an instance loaded twice is listed twice, and each
            // Unloaded removes only one entry.
            observers.Add(this);

            GenerateRandomPoints();
        }


        void ctlTremblingCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            observers.Remove(this);
        }


        public bool IsDesignTime()
        {
            try
            {
                Uri uriSource = Application.Current.Host.Source;
                return false;
            }
            catch
            {
                return true;
            }
        }


        ctlTremblingRectangle rect;

        public void GenerateRandomPoints()
        {
            // The previous rectangle is removed, so repeated calls leave a single child.
            if (rect != null)
            {
                this.Children.Remove(rect);
            }

            // Width and Height must be set explicitly, because unset values are NaN and would pass
            // straight through as the rectangle's size.
            rect = new ctlTremblingRectangle(Width, Height);
            rect.Color = Colors.Transparent;
            this.Children.Add(rect);
            rect.GenerateRandomPoints();
            
        }

        private static void timer_Tick(object sender, EventArgs e)
        {

        }

    }

}
