/*
 * A grid that, once loaded outside the designer, gets a fixed 40-by-20 jittered-outline rectangle
 * as a child. A static one-second timer is created by the first instance to load and shared by all
 * of them. A static list tracks loaded instances, with entries added on Loaded and removed on
 * Unloaded.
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
    public class ctlTremblingGrid : Grid
    {

        /// <summary>
        /// This timer is shared across every grid instance and is created only when the first one
        /// loads.
        /// </summary>
        private static DispatcherTimer timer;
        private static readonly List<ctlTremblingGrid> observers;

        static ctlTremblingGrid()
        {
            timer = null; 
            observers = new List<ctlTremblingGrid>();
        }

        public ctlTremblingGrid()
        {
            // Designer instances skip the handlers, so they never register or draw.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {

                Loaded += ctlTremblingGrid_Loaded;
                Unloaded += ctlTremblingGrid_Unloaded;
            }
        }

        void ctlTremblingGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (timer == null)
            {
                timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, 1000)}; // 1000 millisec
                timer.Tick += timer_Tick;
                timer.Start();
            }

            // Loading the same grid twice lists it twice, and each unload drops one occurrence.
            observers.Add(this);

            GenerateRandomPoints();
        }


        void ctlTremblingGrid_Unloaded(object sender, RoutedEventArgs e)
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
            // Dropping the old rectangle first keeps exactly one outline in the grid.
            if (rect != null)
            {
                this.Children.Remove(rect);
            }

            // The size is fixed at 40 by 20 whatever the grid's own size, so the outline lands in
            // the grid's default cell.
            rect = new ctlTremblingRectangle(40, 20);
            rect.Color = Colors.Transparent;
            this.Children.Add(rect);

            rect.GenerateRandomPoints();
            

        }

        private static void timer_Tick(object sender, EventArgs e)
        {
            
        }



    }
}
