/*
 * Binds a falling-brick game board to a UI. It holds flat observable collections of cells for the
 * board and for a next-shape preview, a DispatcherTimer whose ticks step the BricksPresenter, and
 * the flags and texts the view binds to. The presenter repaints cells and updates score and level
 * through the display methods and GameOver. The start, pause and stop commands switch the timer
 * and the visibility and enabled flags, and stopping or game over resets the board through the
 * presenter. Several IView members throw NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Bricks.Silverlight;
using Bricks.Silverlight.Core;
using Bricks.Silverlight.Core.Shapes;
using System.ComponentModel;

namespace Bricks.Silverlight.ViewModels
{
    public class BricksViewModel : IView, INotifyPropertyChanged
    {
        #region Constructor and Variables

        /// <summary>
        /// Board cells in row-major order, one per cell, so the cell at (x, y) sits at index y *
        /// presenter.Width + x; DrawBrick relies on this order.
        /// </summary>
        private ObservableNotifiableCollection<IBrick> bricks = new ObservableNotifiableCollection<IBrick>();

        /// <summary>
        /// Preview cells, 2 rows by 4 columns, also in row-major order (index y * 4 + x).
        /// </summary>
        private ObservableNotifiableCollection<IBrick> nextShapeBricks = new ObservableNotifiableCollection<IBrick>();
        private int score = 0;
        private int hiScore = 0;
        private int lines = 0;
        private int level = 0;
        private string next = "";
        private DispatcherTimer timer = new DispatcherTimer();
        private BricksPresenter presenter = null;
        /// <summary>
        /// Holds the cell-state string from the previous DisplayBoard call, so only cells whose
        /// character differs get repainted; empty means no board has been drawn yet.
        /// </summary>
        private string lastArrayString = "";

        /// <summary>
        /// Each is a path-markup cubic curve whose control points lie on a straight line, so it
        /// draws a straight edge: the top, left, bottom and right sides of a 100 by 100 square.
        /// </summary>
        private string p1Data = "M 0,0 C 25,0 75,0 100,0";
        private string p2Data = "M 0,0 C 0,25 0,75 0,100";
        private string p3Data = "M 0,100 C 25,100 75,100 100,100";
        private string p4Data = "M 100,0 C 100,25 100,75 100,100";
        private int strokeThickness = 7;
        private bool isIntroVisible = true;
        private bool isGameOverVisible = false;
        private bool isGamePausedVisible = false;

        private bool startCanExecute = true;
        private bool pauseCanExecute= false;
        private bool stopCanExecute = false;
        private bool isPlaying = false;
        private string pauseText = "Pause";



        /// <summary>
        /// The presenter is created and initialized before the cells are built, because the loops
        /// read presenter.Width and presenter.Height. DrawBrick and DrawNextShapeBrick do nothing
        /// while their collections are empty, which covers any display call made before these loops
        /// fill them.
        /// </summary>
        public BricksViewModel()
        {
            presenter = new BricksPresenter(this); 
            presenter.InitializeBoard();
            for (int j = 0; j < presenter.Height; j++)
            {
                for (int i = 0; i < presenter.Width; i++)
                {
                    bricks.Add(new Brick(i, j, Colors.Transparent));
                }
            }
            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < 4; i++)
                {
                    Brick br = new Brick(i, j, Colors.Transparent);
                    nextShapeBricks.Add(br);
                    br.X = br.X;
                    br.Y = br.Y;
                }
            }

            // Reassigning Level raises PropertyChanged for its starting value of 0.
            Level = level;
            // Starting drop interval of 500 ms. DisplayScore replaces it when the level rises and
            // restores it when the level falls back.
            timer.Interval = new TimeSpan(0,0,0,0,500);
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// On each tick, every cell's coordinates are reassigned to themselves, and then the game
        /// moves forward by one presenter.Tick.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            foreach (var brick in bricks)
            {
                brick.X = brick.X;
                brick.Y = brick.Y;
            }
            presenter.Tick();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter replaces the collection without raising PropertyChanged, and DrawBrick
        /// indexes whichever collection is current.
        /// </summary>
        public ObservableNotifiableCollection<IBrick> Bricks
        {
            get { return bricks; }
            set { bricks = value;}
        }

        public ObservableNotifiableCollection<IBrick> NextShapeBricks
        {
            get { return nextShapeBricks; }
            set { nextShapeBricks = value; }
        }

        internal BricksPresenter Presenter
        {
            get { return presenter; }
        }

        #endregion



        #region Implementation of IView

        public void HighlightCompletedRow(int row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike DisplayScore, this sets Level without changing the timer interval and does not
        /// redraw the preview; next must not be null, because ToString is called on it.
        /// </summary>
        public void UpdateScoreView(int score, int hiScore, int lines, int level, IShape next)
        {
            Score = score;
            HiScore = hiScore;
            Lines = lines;
            Next = next.ToString();
            Level = level;
        }

        public IView View
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void InitializeBoard()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears every board cell to transparent and shows only the game-over panel, whose setter
        /// stops the timer. It then re-enables Start, disables Pause and Stop, and resets the board
        /// through the presenter.
        /// </summary>
        public void GameOver()
        {
            IsIntroVisible = false;
            IsGameOverVisible = true;
            IsGamePausedVisible = false;
            foreach (var brick in bricks)
            {
                brick.Color = Colors.Transparent;
            }
            // A chained assignment is evaluated right to left: IsIntroVisible, then
            // StopCanExecute, then the isPlaying field (which raises no notification), then
            // PauseCanExecute are all set false.
            PauseCanExecute = isPlaying = StopCanExecute = IsIntroVisible = false;
            StartCanExecute = true;

            presenter.InitializeBoard();   
        }

        public void Tick()
        {
            throw new NotSupportedException();
        }

        public int Score
        {
            get { return score; }
            set { score = value; OnPropertyChanged("Score"); }
        }

        public int HiScore
        {
            get { return hiScore; }
            set { hiScore = value; OnPropertyChanged("HiScore");}
        }

        public int Lines
        {
            get { return lines; }
            set
            {
                lines = value;
                OnPropertyChanged("Lines");
            }
        }

        public int Level
        {
            get { return level; }
            set
            {
                level = value;   
                OnPropertyChanged("Level");
            }
        }

        public string Next
        {
            get { return next; }
            set
            {
                next = value;               
                OnPropertyChanged("Next");
            }
        }

        public string P1Data
        {
            get { return p1Data; }
            set
            {
                p1Data = value;                
                OnPropertyChanged("P1Data");
            }
        }

        public string P2Data
        {
            get { return p2Data; }
            set
            {
                p2Data = value;               
                OnPropertyChanged("P2Data");
            }
        }

        public string P3Data
        {
            get { return p3Data; }
            set
            {
                p3Data = value;                
                OnPropertyChanged("P3Data");
            }
        }

        public string P4Data
        {
            get { return p4Data; }
            set
            {
                p4Data = value;               
                OnPropertyChanged("P4Data");
            }
        }

        public int StrokeThickness
        {
            get { return strokeThickness; }
            set
            {
                strokeThickness = value;                
                OnPropertyChanged("StrokeThickness");
            }
        }


        public DispatcherTimer Timer
        {
            get { return timer; }
            set
            {
                timer = value;
                OnPropertyChanged("Timer");
            }
        }


        #endregion

        #region Implementation of INotifyPropertyChanged
         public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed as literal strings, so each must match its property's name
        /// exactly for bound views to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region Implement IView methods

        /// <summary>
        /// Walks m through arrayString in row-major order and repaints only the cells whose
        /// character differs from lastArrayString, so arrayString needs at least width * height
        /// characters in the same order as bricks. An empty string is treated as all zeros,
        /// presenter.Width * presenter.Height long. For example, with width 10, cell (3, 2) is
        /// character 23 and bricks index 23.
        /// </summary>
        public void DisplayBoard(string arrayString, IBrick[,] brickArray, int width, int height)
        {
            if (arrayString == "")
            {
                arrayString =Replicate("0", presenter.Width * presenter.Height);
            }
            // On the first call the two strings are equal, so nothing is repainted.
            if (lastArrayString == "")
            {
                lastArrayString = arrayString; // to start with
            }
            for (int m = 0, j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    if (arrayString[m] != lastArrayString[m])
                    {
                        // A changed cell is first cleared to transparent and then painted with its
                        // brick's color if brickArray[x, y] holds one; a null entry leaves the
                        // cell cleared.
                        var brick = brickArray[i, j];
                        var color = Colors.Transparent;
                        DrawBrick(i, j, color);
                        if (brick == null)
                        {
                            color = Colors.Transparent;
                        }
                        else
                        {
                            color = brick.Color;
                            DrawBrick(i, j, color);
                        }
                    }
                    m++;
                }
            }
            // Kept so that the next call can compare against it.
            lastArrayString = arrayString;
        }

        /// <summary>
        /// Updates score and lines, speeds up or resets the timer according to the level change,
        /// and then redraws the preview.
        /// </summary>
        public void DisplayScore(int score, int hiScore, int lines, int level, IShape next)
        {
            Score = score;
            HiScore = hiScore;
            Lines = lines;
            // This compares against the previous level, because Level is assigned only below. The
            // interval in ms is 1000 / (1 + level / 2) with integer division, so level 1 gives
            // 1000, level 2 gives 500, level 4 gives 333 and level 6 gives 250. An unchanged level
            // leaves the interval as it is.
            if (level > this.level)
            {
                timer.Interval = new TimeSpan(0, 0, 0, 0, 1000 / (1 + level / 2));
            }
            // A new board drops the level back, and with it the constructor's starting interval.
            else if (level < this.level)
            {
                timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            }
            Level = level;

            DisplayNext(next);
        }

        /// <summary>
        /// Paints the fixed 2 by 4 preview, reading next.ShapeArray[x, y] only inside the shape's
        /// Width and Height; cells outside the shape or holding null are transparent, and any part
        /// of a shape beyond 4 columns or 2 rows is not shown.
        /// </summary>
        private void DisplayNext(IShape next)
        {
            var height = next.Height;
            var width = next.Width;
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    IBrick brick = null;
                    Color color = Colors.Transparent;
                    if (y < height && x < width)
                    {

                        brick = next.ShapeArray[x, y];
                    }
                    if (brick == null)
                    {
                        color = Colors.Transparent;
                    }
                    else
                    {
                        color = brick.Color;
                    }
                    DrawNextShapeBrick(x, y, color);

                }
            }
        }

        /// <summary>
        /// Writes the color into the cell at the row-major index used when the board was built, and
        /// does nothing while bricks is empty.
        /// </summary>
        private void DrawBrick(int x, int y, Color color)
        {
            if (bricks.Count > 0)
            {
                bricks[y * presenter.Width + x].Color = color;
            }
        }

        /// <summary>
        /// Like DrawBrick, but with the preview's fixed width of 4.
        /// </summary>
        private void DrawNextShapeBrick(int x, int y, Color color)
        {
            if (nextShapeBricks.Count > 0)
            {
                nextShapeBricks[y * 4 + x].Color = color;
            }
        }

        /// <summary>
        /// Returns s repeated n times, built by repeated concatenation; n of zero or less gives the
        /// empty string.
        /// </summary>
        private string Replicate(string s, int n)
        {
            string res = "";
            for (int i = 0; i < n; i++)
            {
                res = res + s;
            }
            return res;
        }

        /// <summary>
        /// This and the other move and rotate methods pass straight through to the presenter and
        /// return its result.
        /// </summary>
        public bool MoveLeft()
        {
            return presenter.MoveLeft();
        }

        public bool MoveRight()
        {
            return presenter.MoveRight();
        }

        public bool MoveDown()
        {
            return presenter.MoveDown();
        }

        public bool Rotate90()
        {
            return presenter.Rotate90();
        }

        public bool Rotate270()
        {
            return presenter.Rotate270();
        }

        #endregion

        public bool IsIntroVisible
        {
            get { return isIntroVisible; }
            set
            {
                isIntroVisible = value;
                OnPropertyChanged("IsIntroVisible");
            }
        }
        /// <summary>
        /// Setting true stops the timer, but setting false does not restart it; DoStart starts it
        /// again.
        /// </summary>
        public bool IsGameOverVisible
        {
            get { return isGameOverVisible; }
            set
            {
                isGameOverVisible = value;
                if (isGameOverVisible){
                    timer.Stop();
                }
                
                OnPropertyChanged("IsGameOverVisible");
            }
        }

        /// <summary>
        /// Setting true stops the timer; when DoPause pauses, it has already stopped the timer, so
        /// this second stop has no further effect.
        /// </summary>
        public bool IsGamePausedVisible
        {
            get { return isGamePausedVisible; }
            set
            {
                isGamePausedVisible = value;
                if (isGamePausedVisible){
                    timer.Stop();
                }
                OnPropertyChanged("IsGamePausedVisible");
            }
        }

        public string PauseText{
            get { return pauseText; }
            set
            {
                pauseText = value;
                OnPropertyChanged("PauseText");
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand whose predicate always returns true, so its
        /// CanExecute never becomes false; StartCanExecute is a separate flag that reports whether
        /// starting is allowed.
        /// </summary>
        public ICommand StartCommand
        {
            get {
                return new DelegateCommand(p => DoStart(), p => true);
            }
        }
        public bool StartCanExecute
        {
            get
            {
                return startCanExecute;
            }
            set
            {
                startCanExecute = value;
                OnPropertyChanged("StartCanExecute");
            }
        }

        public ICommand PauseCommand
        {
            get
            {
                return new DelegateCommand(p => DoPause(), p => true);
            }
        }
        public bool PauseCanExecute
        {
            get
            {
                return pauseCanExecute;
            }
            set
            {
                pauseCanExecute = value;
                OnPropertyChanged("PauseCanExecute");
            }
        }

        public ICommand StopCommand
        {
            get
            {
                return new DelegateCommand(p => DoStop(), p => true);
            }
        }
        public bool StopCanExecute
        {
            get
            {
                return stopCanExecute;
            }
            set
            {
                stopCanExecute = value;
                OnPropertyChanged("StopCanExecute");
            }
        }

        /// <summary>
        /// A chained assignment sets StopCanExecute, isPlaying and PauseCanExecute to true, then
        /// hides the intro and game-over panels and starts the timer; the board is not reset here.
        /// </summary>
        public void DoStart()
        {

            PauseCanExecute = isPlaying = StopCanExecute = true;
            IsIntroVisible = StartCanExecute = false;
            IsGameOverVisible = false;
            timer.Start();
        }

        /// <summary>
        /// PauseText is chosen from the paused flag before the flag flips, so pausing shows
        /// "Continue". When pausing, the enabled timer is stopped and then stopped again by the
        /// flag's setter. When resuming, the stopped timer is started and setting the flag to false
        /// leaves it running.
        /// </summary>
        public void DoPause()
        {
            if (!isGamePausedVisible)
            {
                PauseText = "Continue";
            }
            else
            { 
                PauseText = "Pause";
            }
                
            if (timer.IsEnabled )
                timer.Stop();
            else
                timer.Start();
            IsGamePausedVisible = !IsGamePausedVisible;
        }

        /// <summary>
        /// Returns to the intro state: stops the timer, resets the board through the presenter,
        /// enables only Start, clears the pause overlay and restores the Pause label. Unlike
        /// GameOver, it does not clear the cells itself or change IsGameOverVisible.
        /// </summary>
        public void DoStop()
        {
            timer.Stop();
            presenter.InitializeBoard();
            IsIntroVisible = true;
            StartCanExecute = true;
            PauseCanExecute = false;
            StopCanExecute = false;
            IsGamePausedVisible = false;
            PauseText = "Pause";
        }
    }
}
