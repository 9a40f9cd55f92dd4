namespace ChessApplication
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///  Allows display, input and output of regular grid containing images.
    /// </summary>
    public class ImageGrid : UserControl
    {
        /// <summary>
        ///  OnSquareClick is raised whenever a user clicks a square in this <see cref="ImageGrid"/>
        ///  </summary>
        public event ImageGridEventHandler SquareClick;

        /// <summary>
        /// OnUnSelect is raised when the selected square is deselected.
        ///  </summary>
        public event ImageGridEventHandler UnSelected;

        /// <summary>
        /// OnSelect is raised when a square is selected by the user.
        ///  </summary>
        public event ImageGridEventHandler Selected;

        /// <summary>
        /// OnDraggedfires whenever the user drags a square in this <see cref="ImageGrid"/>
        /// </summary>
        public event ImageGridSelectionChangeEventHandler Dragged;

        /// <summary>
        /// raised when the selection changes.
        /// </summary>
        public event ImageGridSelectionChangeEventHandler SelectionChanged;

        // Required designer variable.
        private Container components = null;

        private Size NoImagesSize;
        private Point Selection;
        private Point MouseDownPoint;
        private Point DragStart;
        private Image[,] Images;
        private Brush[,] Brushes;
        private bool[,] IsHighlighted;
        private Brush LightBrush;
        private Brush DarkBrush;

        private Color SelColor;
        private Color HighlighColor;
        private float SelWidth;

        private bool HasLabels;
        private bool LabelAtTop;
        private bool LabelAtLeft;
        private string[] XLabels;
        private string[] YLabels;
        private float RelLabelSize;
        private Brush LabelBrush;
        private Brush LabelBackgroundBrush;

        /// <summary>
        /// initializes a new instance of the ImageGrid class.
        /// </summary>
        public ImageGrid()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Initialize the NoImagesSize
            this.NoImagesSize = new Size(8, 8);

            // Initialize images.
            this.Images = new Image[this.NoImagesSize.Width, this.NoImagesSize.Height];
            this.Brushes = new Brush[this.NoImagesSize.Width, this.NoImagesSize.Height];
            this.IsHighlighted = new bool[this.NoImagesSize.Width, this.NoImagesSize.Height];

            this.DarkBrush = new SolidBrush(Color.Red);
            this.LightBrush = new SolidBrush(Color.White);

            // The value (-1, -1) means "no square" for the selection, the drag start and the
            // mouse-down point. Code throughout tests for negative coordinates instead of using a
            // separate flag.
            this.Selection = new Point(-1, -1);
            this.DragStart = new Point(-1, -1);
            this.MouseDownPoint = new Point(-1, -1);

            this.SelColor = Color.Purple;
            this.SelWidth = 0.10F;
            this.HighlighColor = Color.Green;

            this.HasLabels = true;
            this.LabelAtTop = false;
            this.LabelAtLeft = true;
            // The chess file letters run left to right.
            this.XLabels = new string[] { "a", "b", "c", "d", "e", "f", "g", "h" };
            // The rank labels run from 8 down to 1 because row 0 is drawn at the top.
            this.YLabels = new string[] { "8", "7", "6", "5", "4", "3", "2", "1" };
            this.RelLabelSize = 0.5F;
            this.LabelBrush = new SolidBrush(Color.Black);
            this.LabelBackgroundBrush = new SolidBrush(Color.Beige);

            // With UserPaint and AllPaintingInWmPaint, background erasing is skipped and all
            // drawing happens in the Paint handler. Double buffering then presents each frame in
            // one step to avoid flicker.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// gets or sets a Size object indicating the number of x and y 
        /// pieces in the image, and setting this property also ResizesImagesize
        /// </summary>
        public Size GridSize
        {
            get
            {
                return this.NoImagesSize;
            }

            set
            {
                // Changing the size discards all images, per-square brushes and highlights,
                // because the arrays are reallocated.
                this.NoImagesSize = value;

                // Initialize images.
                this.Images = new Image[this.NoImagesSize.Width, this.NoImagesSize.Height];
                this.Brushes = new Brush[this.NoImagesSize.Width, this.NoImagesSize.Height];
                this.IsHighlighted = new bool[this.NoImagesSize.Width, this.NoImagesSize.Height];

                // Only an 8 by 8 grid gets chess coordinates. Any other size starts with empty
                // labels, to be filled with SetXLabel and SetYLabel.
                if ((this.NoImagesSize.Width == 8) && (this.NoImagesSize.Height == 8))
                {
                    this.XLabels = new string[] { "a", "b", "c", "d", "e", "f", "g", "h" };
                    this.YLabels = new string[] { "8", "7", "6", "5", "4", "3", "2", "1" };
                }
                else
                {
                    this.XLabels = new string[this.NoImagesSize.Width];
                    this.YLabels = new string[this.NoImagesSize.Height];
                    for (int x = 0; x < this.NoImagesSize.Width; x++)
                    {
                        this.XLabels[x] = string.Empty;
                    }

                    for (int y = 0; y < this.NoImagesSize.Height; y++)
                    {
                        this.YLabels[y] = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// gets or sets the brush for light squares.
        /// </summary>
        public Brush LightBackBrush
        {
            get
            {
                return this.LightBrush;
            }

            set
            {
                this.LightBrush = value;
            }
        }

        /// <summary>
        /// gets or sets the brush for dark squares.
        /// </summary>
        public Brush DarkBackBrush
        {
            get
            {
                return this.DarkBrush;
            }

            set
            {
                this.DarkBrush = value;
            }
        }

        /// <summary>
        /// gets or sets the brush used to draw the background of labels
        /// </summary>
        public Brush BackBrush
        {
            get
            {
                return this.LabelBackgroundBrush;
            }

            set
            {
                this.LabelBackgroundBrush = value;
            }
        }

        /// <summary>
        /// gets or sets the brush used to draw the text of labels
        /// </summary>
        public Brush ForeBrush
        {
            get
            {
                return this.LabelBrush;
            }

            set
            {
                this.LabelBrush = value;
            }
        }

        /// <summary>
        /// gets  or sets the coordinates of the currently selected image. 
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        public Point SelectedImage
        {
            get
            {
                return this.Selection;
            }

            set
            {
                // Only the upper bound is checked. A negative coordinate is accepted and means "no
                // selection", so OnSelect raises nothing.
                if (value.X >= this.NoImagesSize.Width)
                {
                    throw new ArgumentOutOfRangeException("value.X", "The x coordinate is \"" + value.X + "\"" + " but has to be in <" + this.NoImagesSize.Width + " to be within the ImageGrid");
                }

                if (value.Y >= this.NoImagesSize.Height)
                {
                    throw new ArgumentOutOfRangeException("value.Y", "The y coordinate is \"" + value.Y + "\"" + " but has to be in <" + this.NoImagesSize.Height + " to be within the ImageGrid");
                }

                if (this.Selection != value)
                {
                    // OnUnSelect raises UnSelected for the old square and resets Selection to (-1,
                    // -1) before the new value is stored.
                    this.OnUnSelect();
                    this.Selection = value;
                    this.OnSelect();
                }
            }
        }

       /// <summary>
       /// gets or sets the color used to indicate the selected square
       /// </summary>
        public Color SelectionColor
        {
            get
            {
                return this.SelColor;
            }

            set
            {
                this.SelColor = value;
            }
        }

        /// <summary>
        /// gets or sets the color used to indicate the highlighted squares
        /// </summary>
        public Color HighlightingColor
        {
            get
            {
                return this.HighlighColor;
            }

            set
            {
                this.HighlighColor = value;
            }
        }

        /// <summary>
        /// gets or sets the width of the border lines, as a percentage of the size of the image in the grid
        /// </summary>
        public float SelectionLineWidth
        {
            get
            {
                return this.SelWidth;
            }

            set
            {
                this.SelWidth = value;
            }
        }

        /// <summary>
        ///  gets or sets a value indicating whether or not to show the labels
        /// </summary>
        public bool HasGridLabels
        {
            get
            {
                return this.HasLabels;
            }

            set
            {
                this.HasLabels = value;
            }
        }

        /// <summary>
        /// Specifies that the iamge show show the labels at the top of the
        /// image grid
        /// </summary>
        public void SetXLabelsToTop()
        {
            this.LabelAtTop = true;
        }

        /// <summary>
        /// specifies that the image should show the labels at the bottom of the 
        /// image grid
        /// </summary>
        public void SetXLabelsToBottom()
        {
            this.LabelAtTop = false;
        }

        /// <summary>
        /// returns true if the labels are at the top of the grid, this returns 
        /// false is the labels are at the bottom of the grid
        /// </summary>
        /// <returns></returns>
        public bool IsXLabelsAtTop()
        {
            return this.LabelAtTop;
        }

        /// <summary>
        /// Specifies that the image should show the labels at the left hand side
        /// </summary>
        public void SetYLabelsToLeft()
        {
            this.LabelAtLeft = true;
        }

        /// <summary>
        /// Specifies that the iamge shoudl shoe the labels at the right hind side
        /// </summary>
        public void SetYLabelsToRight()
        {
            this.LabelAtLeft = false;
        }

        /// <summary>
        /// Returns true if the labels are drawn at the left of the grid
        /// </summary>
        /// <returns></returns>
        public bool IsYLabelsAtLeft()
        {
            return this.LabelAtLeft;
        }

        /// <summary>
        /// Sets the label at a give position
        /// <exception cref="ArgumentOutOfRangeException"> if the seleactx is out of the grid</exception>
        /// </summary>
        public void SetXLabel(int xCoordinate, string xLabel)
        {
            if ((xCoordinate < 0) || (xCoordinate >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("xCoordinate", "The x coordinate is \"" + xCoordinate + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            this.XLabels[xCoordinate] = xLabel;
        }

        /// <summary>
        /// Returns the label at a given position
        /// <exception cref="ArgumentOutOfRangeException"> if the selected x index is out of the grid</exception>
        /// </summary>
        public string GetXLabel(int xCoordinate)
        {
            if ((xCoordinate < 0) || (xCoordinate >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("xCoordinate", "The x coordinate is \"" + xCoordinate + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            return this.XLabels[xCoordinate];
        }

        /// <summary>
        /// Sets the label at a give position
        /// <exception cref="ArgumentOutOfRangeException"> if the selected index is out of the grid</exception>
        /// </summary>
        public void SetYLabel(int yCoordinate, string yLabel)
        {
            if ((yCoordinate < 0) || (yCoordinate >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("yCoordinate", "The y coordinate is \"" + yCoordinate + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            this.YLabels[yCoordinate] = yLabel;
        }

        /// <summary>
        /// Returns the label at a given position
        /// <exception cref="ArgumentOutOfRangeException"> if the selected index is out of the grid</exception>
        /// </summary>
        public string GetYLabel(int yCoordinate)
        {
            if ((yCoordinate < 0) || (yCoordinate >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("yCoordinate", "The x coordinate is \"" + yCoordinate + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            return this.YLabels[yCoordinate];
        }

        /// <summary>
        /// changes the brusth of a square of the ImageGrid with a given brush
        /// <exception cref="ArgumentOutOfRangeException"> if the selected index is out of the grid</exception>
        /// </summary>
        public void SetBrush(System.Drawing.Point p, System.Drawing.Brush b)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            this.Brushes[p.X, p.Y] = b;
        }

        /// <summary>
        /// returns the brush of a square of the ImageGrid
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        /// </summary>
        public Brush GetBrush(Point p)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            return this.Brushes[p.X, p.Y];
        }

        /// <summary>
        /// set image in square, and paints the image on screen
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        /// </summary>
        public void SetImage(Point p, Image i)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            // Assigning the same image again is skipped so that the square is not redrawn
            // needlessly.
            if (this.Images[p.X, p.Y] != i)
            {
                this.Images[p.X, p.Y] = i;
                this.DrawSquare(p.X, p.Y, null);
            }
        }

        /// <summary>
        /// returns the image at the given position
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        public Image GetImage(Point p)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            return this.Images[p.X, p.Y];
        }

        /// <summary>
        /// Sets all images in the ImageGrid to null
        /// </summary>
        public void ClearImages()
        {
            for (int x = 0; x < this.NoImagesSize.Width; x++)
            {
                for (int y = 0; y < this.NoImagesSize.Height; y++)
                {
                    // The screen is not refreshed here. The caller must call Refresh to show the
                    // empty squares.
                    this.Images[x, y] = null;
                }
            }
        }

        /// <summary>
        /// Set a particular square  to be highlighted or not.
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        /// </summary>
        public void SetHighlight(Point p, bool isHighlighted)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            // The screen is not refreshed here. Highlights appear on the next paint.
            this.IsHighlighted[p.X, p.Y] = isHighlighted;
        }

        /// <summary>
        /// Clears all the highlights in the current users control. 
        /// (calls <see cref="Control.Refresh"/> after clearing)
        /// </summary>
        public void SetNoneHighlighted()
        {
            for (int x = 0; x < this.NoImagesSize.Width; x++)
            {
                for (int y = 0; y < this.NoImagesSize.Height; y++)
                {
                    this.IsHighlighted[x, y] = false;
                }
            }

            // Unlike SetHighlight, this repaints immediately.
            this.Refresh();
        }

        /// <summary>
        /// Gets the highlight status for the square with the given position
        /// <exception cref="ArgumentOutOfRangeException"> if the selected point is out of the grid</exception>
        /// </summary>
        public bool GetHighlight(Point p)
        {
            if ((p.X < 0) || (p.X >= this.NoImagesSize.Width))
            {
                throw new ArgumentOutOfRangeException("p.X", "The x coordinate is \"" + p.X + "\"" + " but has to be in the range [0," + this.NoImagesSize.Width + "] to be within the ImageGrid");
            }

            if ((p.Y < 0) || (p.Y >= this.NoImagesSize.Height))
            {
                throw new ArgumentOutOfRangeException("p.Y", "The y coordinate is \"" + p.Y + "\"" + " but has to be in the range [0," + this.NoImagesSize.Height + "] to be within the ImageGrid");
            }

            return this.IsHighlighted[p.X, p.Y];
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                this.LightBrush.Dispose();
                this.DarkBrush.Dispose();
                this.LabelBrush.Dispose();
                this.LabelBackgroundBrush.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ChessGrid
            // 
            this.Name = "ImageGrid";
            this.Size = new Size(168, 168);
            this.Click += new EventHandler(this.ChessGrid_Click);
            this.Load += new EventHandler(this.ChessGrid_Load);
            this.SizeChanged += new EventHandler(this.ImageGrid_SizeChanged);
            this.MouseUp += new MouseEventHandler(this.ChessGrid_MouseUp);
            this.Paint += new PaintEventHandler(this.ChessGrid_Paint);
            this.MouseDown += new MouseEventHandler(this.ImageGrid_MouseDown);
        }
        #endregion

        private void ChessGrid_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws a square on the ImageGrid.
        /// </summary>
        /// <param name="x">x coordinate of the square.</param>
        /// <param name="y">y coordinate of the square.</param>
        /// <param name="g">Graphics used.</param>
        private void DrawSquare(int x, int y, Graphics g)
        {
            Brush b;
            float SizeX, SizeY, PosX, PosY;
            float LabelX = 0;
            float LabelY = 0;
            bool OwnGraphics = false;

            // Create the Graphics if none is specified
            if (g == null)
            {
                // A null Graphics means the square is drawn straight to the screen outside a paint
                // event. SetImage uses this to update one square without repainting the whole
                // control.
                g = this.CreateGraphics();
                OwnGraphics = true;
            }

            if (this.HasLabels)
            {
                // Each square gets an equal share of the width after a label band of RelLabelSize
                // squares is reserved. With the default 168 by 168 control, 8 squares and a 0.5
                // band this gives 168 / 8.5 = 19.76 pixels per square and a 9.88 pixel band.
                SizeX = this.Width / (this.NoImagesSize.Width + this.RelLabelSize);
                SizeY = this.Height / (this.NoImagesSize.Height + this.RelLabelSize);

                if (this.LabelAtLeft)
                {
                    // The board is shifted right by the label band only when the Y labels are on
                    // the left. When they are on the right, the band sits after the last column,
                    // so the offset is zero.
                    LabelX = SizeX * this.RelLabelSize;
                }
                else
                {
                    LabelX = 0;
                }

                if (this.LabelAtTop)
                {
                    // The board is shifted down by the label band only when the X labels are on
                    // top. When they are at the bottom, the band follows the last row.
                    LabelY = SizeY * this.RelLabelSize;
                }
                else
                {
                    LabelY = 0;
                }
            }
            else
            {
                // Without labels the squares fill the whole control, and the casts keep the
                // division in floating point.
                SizeX = (float)this.Width / (float)this.NoImagesSize.Width;
                SizeY = (float)this.Height / (float)this.NoImagesSize.Height;
            }

            // Get the brush.
            b = this.Brushes[x, y];

            // If the brush is undefined, use the default brushes
            if (b == null)
            {
                // If x and y are both even or both odd, use the light brush
                if ((x + y) % 2 == 0)
                {
                    b = this.LightBrush;
                }
                else
                {
                    b = this.DarkBrush;
                }
            }

            PosX = LabelX + x * SizeX;
            PosY = LabelY + y * SizeY;

            // Paint background.
            g.FillRectangle(b, PosX, PosY, SizeX, SizeY);

            // Paint image, if defined.
            if (this.Images[x, y] != null)
            {
                g.DrawImage(this.Images[x, y], PosX, PosY, SizeX, SizeY);
            }

            // A Graphics created here is released here.
            if (OwnGraphics)
            {
                g.Dispose();
            }
        }

        private void DrawSelectionRectangle(Graphics g)
        {
            // A negative coordinate means nothing is selected, so no outline is drawn.
            if ((this.Selection.X > -1) && (this.Selection.Y > -1))
            {
                this.DrawRectangle(this.Selection.X, this.Selection.Y, g, this.SelColor);
            }
        }

        private void DrawRectangle(int X, int Y, Graphics g, Color RectColor)
        {
            float SizeX, SizeY, PosX, PosY;
            float LabelX = 0;
            float LabelY = 0;

            // Create the Graphics if none is specified
            if (g == null)
            {
                g = this.CreateGraphics();
            }

            if (this.HasLabels)
            {
                // This layout calculation must match DrawSquare and ConvertScreenToImagePoint so
                // that outlines land on the squares they mark.
                SizeX = this.Width / (this.NoImagesSize.Width + this.RelLabelSize);
                SizeY = this.Height / (this.NoImagesSize.Height + this.RelLabelSize);

                if (this.LabelAtLeft)
                {
                    LabelX = SizeX * this.RelLabelSize;
                }
                else
                {
                    LabelX = 0;
                }

                if (this.LabelAtTop)
                {
                    LabelY = SizeY * this.RelLabelSize;
                }
                else
                {
                    LabelY = 0;
                }
            }
            else
            {
                SizeX = (float)this.Width / (float)this.NoImagesSize.Width;
                SizeY = (float)this.Height / (float)this.NoImagesSize.Height;
            }

            PosX = LabelX + X * SizeX;
            PosY = LabelY + Y * SizeY;

            // The pen width is SelWidth times the mean square size. For example, 0.10 × 19.76
            // gives a line about 2 pixels wide.
            Pen p = new Pen(RectColor, this.SelWidth * (SizeX + SizeY) / 2);

            // Paint rectangle
            g.DrawRectangle(p, PosX, PosY, SizeX, SizeY);
            p.Dispose();
        }

        private void DrawHighlightRect(int X, int Y, Graphics g)
        {
            this.DrawRectangle(X, Y, g, this.HighlighColor);
        }

        private void DrawGridLabels(Graphics g)
        {
            RectangleF r;
            StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft);
            float xSizeX, xSizeY, ySizeX, ySizeY;
            float yPosX = 0;
            float yPosY = 0;
            
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Exit if we must not draw the grid labels
            if (!this.HasLabels)
            {
                sf.Dispose();
                return;
            }

            // Create the Graphics if none is specified
            if (g == null)
            {
                g = this.CreateGraphics();
            }

            // xSize* is the size of one board square, and ySize* is the thickness of the label
            // band, which is RelLabelSize times a square.
            xSizeX = this.Width / (this.NoImagesSize.Width + this.RelLabelSize);
            xSizeY = this.Height / (this.NoImagesSize.Height + this.RelLabelSize);

            if (this.LabelAtLeft)
            {
                yPosX = xSizeX * this.RelLabelSize;
            }
            else
            {
                yPosX = 0;
            }

            if (this.LabelAtTop)
            {
                yPosY = xSizeY * this.RelLabelSize;
            }
            else
            {
                yPosY = 0;
            }

            ySizeX = xSizeX * this.RelLabelSize;
            ySizeY = xSizeY * this.RelLabelSize;

            // The font height is 65% of the smaller band dimension. With the default size that is
            // 9.88 × 0.65, about 6.4.
            Font font = new Font(this.Font.FontFamily, (Math.Min(ySizeX, ySizeY) * 0.65F));

            if (this.LabelAtTop)
            {
                g.FillRectangle(this.LabelBackgroundBrush, 0, 0, this.Width, ySizeY);
            }
            else
            {
                // When the X labels are at the bottom, the band starts right after the last row,
                // at square height times the row count.
                g.FillRectangle(this.LabelBackgroundBrush, 0, xSizeY * this.NoImagesSize.Height, this.Width, ySizeY);
            }

            if (this.LabelAtLeft)
            {
                g.FillRectangle(this.LabelBackgroundBrush, 0, 0, ySizeX, this.Height);
            }
            else
            {
                // When the Y labels are on the right, the band starts right after the last column.
                g.FillRectangle(this.LabelBackgroundBrush, xSizeX * this.NoImagesSize.Width, 0, ySizeX, this.Height);
            }

            // Paint the X Labels
            for (int i = 0; i < this.NoImagesSize.Width; i++)
            {
                if (this.LabelAtTop)
                {
                    // X labels are offset by yPosX so each one stays centred over its column when
                    // the Y band is on the left.
                    r = new RectangleF(yPosX + (i * xSizeX), 0, xSizeX, ySizeY);
                }
                else
                {
                    r = new RectangleF(yPosX + (i * xSizeX), xSizeY * this.NoImagesSize.Height, xSizeX, ySizeY);
                }

                g.DrawString(this.XLabels[i], font, this.LabelBrush, r, sf);
            }

            // Paint the Y Labels
            for (int j = 0; j < this.NoImagesSize.Height; j++)
            {
                if (this.LabelAtLeft)
                {
                    // Y labels are offset by yPosY so each one stays beside its row when the X
                    // band is on top.
                    r = new RectangleF(0, yPosY + (j * xSizeY), ySizeX, xSizeY);
                }
                else
                {
                    r = new RectangleF(xSizeX * this.NoImagesSize.Width, yPosY + (j * xSizeY), ySizeX, xSizeY);
                }

                g.DrawString(this.YLabels[j], font, this.LabelBrush, r, sf);
            }

            // Dispose of objects
            font.Dispose();
            sf.Dispose();
        }

        private void ChessGrid_Paint(object sender, PaintEventArgs e)
        {
            // Draw the grid labels.
            this.DrawGridLabels(e.Graphics);

            // Draw the squares.
            for (int x = 0; x < this.NoImagesSize.Width; x++)
            {
                for (int y = 0; y < this.NoImagesSize.Height; y++)
                {
                    this.DrawSquare(x, y, e.Graphics);
                }
            }

            // Draw the selection rectangle.
            this.DrawSelectionRectangle(e.Graphics);

            // Draw the highlight rectangles.
            for (int x = 0; x < this.NoImagesSize.Width; x++)
            {
                for (int y = 0; y < this.NoImagesSize.Height; y++)
                {
                    if (this.IsHighlighted[x, y])
                    {
                        this.DrawHighlightRect(x, y, e.Graphics);
                    }
                }
            }
        }

        private void ChessGrid_Click(object sender, EventArgs e)
        {
        }

        private void OnSelect()
        {
            // Selected is raised only for a real square, never for the (-1, -1) "none" value.
            if ((this.Selected != null) && (this.Selection.X > -1) && (this.Selection.Y > -1))
            {
                this.Selected(this, this.Selection);
            }
        }

        private void OnUnSelect()
        {
            // UnSelected is raised with the old coordinates before they are reset to (-1, -1).
            // Handlers therefore still receive the square that was deselected.
            if (this.Selection.X >= 0 && this.Selection.Y >= 0)
            {
                if ((this.UnSelected != null) && (this.Selection.X > -1) && (this.Selection.Y > -1))
                {
                    this.UnSelected(this, this.Selection);
                }

                this.Selection.X = -1;
                this.Selection.Y = -1;
            }
        }

        private Point ConvertScreenToImagePoint(int x, int y)
        {
            float SizeX, SizeY;
            float LabelX = 0;
            float LabelY = 0;

            // Compute the square size and the label offsets the same way the squares are drawn.
            if (this.HasLabels)
            {
                // This must use the same sizes and offsets as DrawSquare, or clicks would map to
                // squares other than the ones drawn under the cursor.
                SizeX = this.Width / (this.NoImagesSize.Width + this.RelLabelSize);
                SizeY = this.Height / (this.NoImagesSize.Height + this.RelLabelSize);

                if (this.LabelAtLeft)
                {
                    LabelX = SizeX * this.RelLabelSize;
                }
                else
                {
                    LabelX = 0;
                }

                if (this.LabelAtTop)
                {
                    LabelY = SizeY * this.RelLabelSize;
                }
                else
                {
                    LabelY = 0;
                }
            }
            else
            {
                SizeX = (float)this.Width / (float)this.NoImagesSize.Width;
                SizeY = (float)this.Height / (float)this.NoImagesSize.Height;
            }

            Point p = new Point();

            // Points before the board origin are clamped to index 0, and points past the last
            // square to the last index, so a release outside the control still names a square.
            p.Y = (int)((y - LabelY) / SizeY);
            if (p.Y >= this.NoImagesSize.Height)
            {
                p.Y = this.NoImagesSize.Height - 1;
            }
            else if (p.Y < 0)
            {
                p.Y = 0;
            }

            p.X = (int)((x - LabelX) / SizeX);
            if (p.X >= this.NoImagesSize.Width)
            {
                p.X = this.NoImagesSize.Width - 1;
            }
            else if (p.X < 0)
            {
                p.X = 0;
            }

            return p;
        }

        /// <summary>
        /// Removes the selection indication gfrom the selected square and
        /// raises the OnUnSelect event
        /// </summary>
        public void DoUnselect()
        {
            // This clears the selection without repainting. The caller must refresh to remove the
            // outline.
            this.OnUnSelect();
        }

        private void ChessGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // A click is a left press and release on the same square. A release on a different
            // square counts as a drag from the press square.
            Point p = this.ConvertScreenToImagePoint(e.X, e.Y);
            if (e.Button == MouseButtons.Left &&
                this.MouseDownPoint.X >= 0 && this.MouseDownPoint.Y >= 0)
            {
                // This branch only runs after a left press recorded a square. A right press sets
                // MouseDownPoint to (-1, -1), which makes this release ignored.
                if (p == this.MouseDownPoint)
                {
                    if (this.Selection.X >= 0 && this.Selection.Y >= 0)
                    {
                        // Clicking the selected square again toggles the selection off.
                        // SquareClick is raised after the deselection, so handlers see no
                        // selection.
                        if (this.Selection == p)
                        {
                            // Unselect the currently selected square since the currently
                            // selected square was clicked on again
                            this.OnUnSelect();

                            // The square has also been clicked on, notify of this
                            if (this.SquareClick != null)
                            {
                                this.SquareClick(this, p);
                            }
                        }
                        else
                        {
                            // Remember the selection for later notification
                            Point OldSelection = this.Selection;

                            // Unselect the currently selected square since a different square was
                            // clicked on
                            this.OnUnSelect();

                            // The square has also been clicked on, notify of this
                            if (this.SquareClick != null)
                            {
                                this.SquareClick(this, p);
                            }

                            // Select the clicked  on square.
                            this.Selection = p;
                            this.OnSelect();

                            // Notify of selection change
                            if (this.SelectionChanged != null)
                            {
                                this.SelectionChanged(this, OldSelection, p);
                            }
                        }

                        this.Refresh();
                    }
                    else
                    {
                        // The square has been clicked on, notify of this
                        if (this.SquareClick != null)
                        {
                            this.SquareClick(this, p);
                        }

                        // select the square
                        this.Selection = p;
                        this.OnSelect();
                        this.Refresh();
                    }
                }
                else
                {
                    // Unselect the currently selected square since a different square was
                    // dragged
                    this.OnUnSelect();

                    // The square has been dragged
                    if (this.Dragged != null)
                    {
                        this.Dragged(this, this.MouseDownPoint, p);
                    }

                    // Resetting the press point after a drag means a later release without a new
                    // left press is ignored.
                    MouseDownPoint = new Point(-1, -1);
                }
            }
        }

        private void ImageGrid_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    // A right click clears the selection and cancels any pending left-button click
                    // or drag.
                    this.OnUnSelect();
                    this.Refresh();
                    this.MouseDownPoint = new Point(-1, -1);
                    break;

                case MouseButtons.Left:
                    // Only the square is stored, not the pixel, so any movement within one square
                    // still counts as a click.
                    this.MouseDownPoint = this.ConvertScreenToImagePoint(e.X, e.Y);
                    break;
            }
        }

        private void ImageGrid_SizeChanged(object sender, EventArgs e)
        {
            // The square size depends on the control size, so everything is repainted whenever the
            // size changes.
            this.Refresh();
        }
    }
}
