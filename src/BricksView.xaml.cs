/*
 * The game's view. It binds to a BricksViewModel and maps arrow-key releases to the model's move
 * and rotate calls, replaying a click sound on each release. It plays the intro media once, three
 * seconds after load, through a timer that stops on its first tick. GenerateRandomPoints builds
 * four jittered cubic Bézier path strings forming a square outline and passes them to the view
 * model as P1Data to P4Data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bricks.Silverlight.ViewModels;
using System.Windows.Threading;

namespace Bricks.Silverlight
{
    public partial class BricksView : UserControl
    {
        private BricksViewModel viewModel = new BricksViewModel();

        /// <summary>
        /// This is the jitter bound for GenerateRandomPoints. Random.Next(-5, 5) yields -5 through
        /// 4, because the upper bound is exclusive.
        /// </summary>
        private int amplitude = 5;

        DispatcherTimer timer;
        
        public BricksView()
        {
            InitializeComponent();

            this.DataContext = viewModel;

            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(timer_Tick);
            // The delay is three seconds.
            timer.Interval = new TimeSpan(0, 0, 0, 3, 0); 

            this.Loaded += new RoutedEventHandler(BricksView_Loaded);
         
        }

        void BricksView_Loaded(object sender, RoutedEventArgs e)
        {
            // The timer starts on Loaded rather than in the constructor, so the delay counts from
            // when the view enters the visual tree.
            timer.Start();
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Stopping first rewinds the click, so every key release plays it from the start.
            medClick.Stop();
            medClick.Play();

            switch (e.Key)
            {
                case Key.Left:
                    viewModel.MoveLeft();
                    break;
                case Key.Right:
                    viewModel.MoveRight();
                    break;
                case Key.Down:
                    viewModel.MoveDown();
                    break;
                case Key.Up:
                    viewModel.Rotate270();
                    break;
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer before anything else makes it fire only once.
            timer.Stop(); 
            medIntro.Stop();
            medIntro.Play();    
         }



        public void GenerateRandomPoints()
        {

            Random objRandom = new Random();

            // Each corner lies near (0,0), (100,0), (100,100) or (0,100), with control points near
            // the quarter and three-quarter marks of each side.
            int x1 = objRandom.Next(-amplitude, amplitude);
            int cpx1 = 25 + objRandom.Next(-amplitude, amplitude);
            int cpx2 = 75 + objRandom.Next(-amplitude, amplitude);
            int x2 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpx3 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpx4 = 100 + objRandom.Next(-amplitude, amplitude);
            int x3 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpx5 = objRandom.Next(-amplitude, amplitude);
            int cpx6 = objRandom.Next(-amplitude, amplitude);
            int x4 = objRandom.Next(-amplitude, amplitude);
            int cpx7 = 25 + objRandom.Next(-amplitude, amplitude);
            int cpx8 = 75 + objRandom.Next(-amplitude, amplitude);

            int y1 = objRandom.Next(-amplitude, amplitude);
            int cpy1 = objRandom.Next(-amplitude, amplitude);
            int cpy2 = objRandom.Next(-amplitude, amplitude);
            int y2 = objRandom.Next(-amplitude, amplitude);
            int cpy3 = 25 + objRandom.Next(-amplitude, amplitude);
            int cpy4 = 75 + objRandom.Next(-amplitude, amplitude);
            int y3 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpy5 = 25 + objRandom.Next(-amplitude, amplitude);
            int cpy6 = 75 + objRandom.Next(-amplitude, amplitude);
            int y4 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpy7 = 100 + objRandom.Next(-amplitude, amplitude);
            int cpy8 = 100 + objRandom.Next(-amplitude, amplitude);


            // The four curves share corners, so they join into one outline. P3 is the top edge
            // from (x1,y1) to (x2,y2), P2 the right edge down to (x3,y3), P4 the bottom edge from
            // (x4,y4) to (x3,y3), and P1 the left edge from (x1,y1) down to (x4,y4). With all
            // offsets zero, P3Data is "M 0,0 C 25,0 75,0 100,0".
            viewModel.P1Data = string.Format("M {0},{1} C {2},{3} {4},{5} {6},{7}",
                x1, y1, cpx5, cpy5, cpx6, cpy6, x4, y4);

            viewModel.P2Data = string.Format("M {0},{1} C {2},{3} {4},{5} {6},{7}",
                x2, y2, cpx3, cpy3, cpx4, cpy4, x3, y3);

            viewModel.P3Data = string.Format("M {0},{1} C {2},{3} {4},{5} {6},{7}",
                x1, y1, cpx1, cpy1, cpx2, cpy2, x2, y2);

            viewModel.P4Data = string.Format("M {0},{1} C {2},{3} {4},{5} {6},{7}",
                x4, y4, cpx7, cpy7, cpx8, cpy8, x3, y3);
        }

       


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Stops the intro media.
            medIntro.Stop(); 
        }





    }
}
