/*
 * Cuts a bitmap into a pXSize by pYSize grid of PictureBox tiles, leaves the last cell blank, and
 * after a timed countdown shuffles the tiles by swapping the blank with random cells. PazzleSlices
 * holds the boxes in grid order, while each box's Tag names the piece it shows, so the grid is
 * solved when every Tag equals its index. NewGame must run first: it clears old boxes, builds new
 * ones in solved order and starts the countdown. Each click swaps the clicked tile with the blank
 * and raises the click and done events.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace BrakingHeadCE
{
     public class ucPazzleCtrl : UserControl
    {
     #region class vars
      /// <summary>
      /// PazzleMix makes Level + 1 random swaps, so 20 gives 21; the settings form offers 20, 50
      /// and 100.
      /// </summary>
      public int Level = 20;
      public delegate void PazzleClick(object sender, int TotalClicks);
      public delegate void PazzleDone(object sender, int TotalClicks);
      public delegate void PazzleNewGame(object sender, int TotalClicks);
      private PazzleDone pazzleDoneHandler;
      private PazzleClick pazzleClickHandler;
      private PazzleNewGame pazzleNewGameHandler;
      public bool IsPazzleLoaded;
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Timer tmrMain;
      private System.Windows.Forms.Label lblCountDown;
      #endregion 

      #region PazzleParameters
          public event PazzleDone PazzleDoneEvent
          {
              add { pazzleDoneHandler += value; }
              remove { pazzleDoneHandler -= value; }
          }

          public event PazzleClick PazzleClickEvent
          {
              add { pazzleClickHandler += value; }
              remove { pazzleClickHandler -= value; }
          }

          public event PazzleNewGame PazzleNewGameEvent
          {
              add { pazzleNewGameHandler += value; }
              remove { pazzleNewGameHandler -= value; }
          }

          private Bitmap MainImage;
          public Bitmap pImage
          {
              get { return MainImage; }
              set { MainImage = value; }
          }

          private Rectangle PazzleRect
          {
              get
              {
                  return new Rectangle(0, 0, pWidth, pHeight);
              }
          }

          /// <summary>
          /// Index in PazzleSlices of the blank cell; it starts at the last cell and moves with
          /// every swap.
          /// </summary>
          private int BlankSliceNum { get; set; }

          /// <summary>
          /// Disposes the previous bitmap before taking the new one, then NewGame cuts the new one
          /// into tiles.
          /// </summary>
          public void SetImage(Bitmap NewImage)
          {
              if (pImage != null)
              {
                  pImage.Dispose();
              }

              pImage = NewImage;
              NewGame();
          }

          public bool FullScreen { get; set; }

          public int Clicks { get; set; }
          public bool BestSize { get; set; }
          public int pWidth { get; set; }
          public int pHeight { get; set; }
          public int pXSize { get; set; }
          public int pYSize { get; set; }
          /// <summary>
          /// Cell count including the blank: 7 x 8 = 56 with the defaults, which leaves cell 55
          /// blank.
          /// </summary>
          public int pSize{
                get {
                    return pXSize * pYSize;
                }
            }
          public bool pLose { get; set; }
        #endregion

        #region PazzleParameters
        private ArrayList PazzleSlices = new ArrayList();
            /*
          (0,0)
           ----- ----- ----- ----- 
          |  T  |  T  |  T  |  T  |
           -----  -----  -----  ----- 
          |  T  |  T  |  T  |  T  |
           -----  -----  -----  ----- 
          |  T  |  T  |  T  |  T  |
           -----  -----  -----  ----- 
                              * (1,3)
           * */
        #endregion


       #region functions
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        private int CountDowner = 6;
        /// <summary>
        /// Runs once per one-second timer tick. The first tick shows the label and disables the
        /// control, so the solved picture can be seen but not clicked. The ticks show 5 down to 1,
        /// and on the sixth tick the count hits 0: it resets to 6, the timer stops and PazzleMix
        /// shuffles.
        /// </summary>
        private void CountDown()
        {
            if (CountDowner == 6)
            {
                lblCountDown.Visible = true;
                Enabled = false;
            }

            CountDowner--;
            lblCountDown.Text = CountDowner.ToString();
            if (CountDowner == 0)
            {
                CountDowner = 6;
                lblCountDown.Visible = false;
                Enabled = true;
                tmrMain.Enabled = false;
                PazzleMix();
            }
        }
        /// <summary>
        /// With BestSize, tiles become the largest square that fits both ways. On the 353 x 258
        /// control with a 7 x 8 grid, 353 / 7 = 50 and 258 / 8 = 32, so tiles are 32 x 32.
        /// </summary>
        private void LoadImage()
        {
            SetDefaultValues();
            if (BestSize)
            {
                int W = this.Width;
                int H = this.Height;

                int NewW = W / pXSize;
                int NewH = H / pYSize;
                if (NewW > NewH) NewW = NewH;

                pWidth = pHeight = NewW;

                lblCountDown.Left = (W - lblCountDown.Width) / 2;
                lblCountDown.Top = (H - lblCountDown.Height) / 2;
            }
        }
        private void CreatePazzle()
        {
            LoadImage();

            // Margins that centre the grid; with those 32-pixel tiles, L = (353 - 224) / 2 = 64
            // and T = (258 - 256) / 2 = 1.
            int W = this.Width;
            int H = this.Height;
            int L = 0;
            int T = 0;

            //center horisontally
            L = (W - (pXSize * pWidth)) / 2;
            //center vertically
            T = (H - (pYSize * pHeight)) / 2;
            
            //remove all slices
            this.PazzleSlices.Clear();

            for (int N = 0; N < this.pSize; N++)
            {

                PictureBox pb = new PictureBox(); //create pazzle slice
                
                //display
                this.Controls.Add(pb);                                                      //add new picture box on a control's panel
                pb.Click += new EventHandler(pictureBox_Click);                             //manage click event
                
                // N - (N / pXSize) * pXSize is the column (N modulo pXSize) and N / pXSize is the
                // row; with pXSize 7, N = 9 is column 2, row 1.
                pb.Left = ((N - (N / pXSize) * pXSize) * pWidth) + L;   // (1-(1/3)*3)+1*50+53
                pb.Top = ((N / pXSize) * pHeight) + T;                  // ((1/3)*3)*50
                pb.Width = pWidth;
                pb.Height = pHeight;
                pb.BackColor = Color.Beige;                                                 //border color
                pb.Show();

                pb.Tag = N;                                                                 //set number
                pb.SizeMode = PictureBoxSizeMode.StretchImage;                              //set stretch size mode

                Rectangle Rr = new Rectangle(0, 0, 0, 0);                                   //copy rect size
                if (this.pImage != null & (N != pSize - 1))                                 // if image exists and not am empty pazzle slice
                {
                    int W1= 0;
                    int H1= 0;

                    // Integer division drops any remainder pixels at the right and bottom of
                    // pImage, and StretchImage scales each piece to the tile size.
                    W1 = this.pImage.Width / pXSize;
                    H1 = this.pImage.Height / pYSize;

                    Rr.X = (N - (N / pXSize) * pXSize) * W1;
                    Rr.Y = (N / pXSize) * H1;
                    Rr.Width = W1; 
                    Rr.Height = H1;

                    pb.Image = CopyBitmap(this.pImage, Rr);                                  //set image part
                }
                this.PazzleSlices.Add(pb);                                                  //add pazzle to arrray
            }

            BlankSliceNum = pSize - 1;                                                       //blank slice number
            IsPazzleLoaded = true;                                                          //pazzle loaded
        }
        /// <summary>
        /// Re-lays out the existing tiles at the control's current size without reshuffling. It
        /// returns early if nothing is built or the grid has more cells than there are tiles.
        /// Position comes from the list index, but each image is re-cropped by its Tag, so every
        /// box keeps its piece.
        /// </summary>
        public void ResizePazzle()
        {
            if ((IsPazzleLoaded == false) | (pSize > PazzleSlices.Count)) return;
            LoadImage();

            //resize all pazzle slices

            int W = this.Width;
            int H = this.Height;
            int L = 0;
            int T = 0;

            //center horisontally
            L = (W - (pXSize * pWidth)) / 2;
            //center vertically
            T = (H - (pYSize * pHeight)) / 2;

            int N = 0;
            for (int i = 0; i < pSize; i++)
            {
                PictureBox PB = (PictureBox)PazzleSlices[i];
                PB.Left = ((i - (i / pXSize) * pXSize) * pWidth) + L;   // (1-(1/3)*3)+1*50+53
                PB.Top = ((i / pXSize) * pHeight) + T;                  // ((1/3)*3)*50
                PB.Width = pWidth;
                PB.Height = pHeight;

                N = int.Parse(PB.Tag.ToString());
                Rectangle Rr = new Rectangle(0, 0, 0, 0);                                   //copy rect size
                if (this.pImage != null & (N != pSize - 1))                                 // if image exists and not am empty pazzle slice
                {
                    int W1 = 0;
                    int H1 = 0;

                    W1 = this.pImage.Width / pXSize;
                    H1 = this.pImage.Height / pYSize;

                    Rr.X = (N - (N / pXSize) * pXSize) * W1;
                    Rr.Y = (N / pXSize) * H1;
                    Rr.Width = W1;
                    Rr.Height = H1;

                    Image OldImage = PB.Image;
                    PB.Image = CopyBitmap(this.pImage, Rr);                                  //set image part
                    if (OldImage != null) OldImage.Dispose();
                    
                }
            }
        }
        /// <summary>
        /// Boxes are gathered first so that Controls is not changed while it is being enumerated.
        /// Only controls of exact type PictureBox are removed, so lblCountDown stays. PazzleSlices
        /// is emptied later by CreatePazzle.
        /// </summary>
        private void ClearPazzle()
        {
            
            ArrayList AL = new ArrayList();
            foreach(Control C in this.Controls){
                if(C.GetType() == typeof(PictureBox)){
                    AL.Add(C);
                }
            }

            foreach (object O in AL)
            {
                if (O.GetType() == typeof(PictureBox))
                {
                    PictureBox C = (PictureBox)O;
                    this.Controls.Remove(C);
                    C.Dispose();
                    if (C.Image != null) C.Image.Dispose();
                }
            }
            this.Clicks = 0;
            IsPazzleLoaded = false;
        }
        /// <summary>
        /// Returns a new bitmap of part's size holding source's pixels inside part; the caller owns
        /// it.
        /// </summary>
        private Bitmap CopyBitmap(Bitmap source, Rectangle part)
        {
            Bitmap retval = new Bitmap(part.Width, part.Height);
            Graphics g = Graphics.FromImage(retval);
            g.DrawImage(source, 0, 0, part, GraphicsUnit.Pixel);
            g.Dispose();
            return retval;
        }
        /// <summary>
        /// Old tiles go first, new ones are built in solved order, then the timer starts the
        /// countdown that shuffles them. The new-game event receives 0 clicks, because ClearPazzle
        /// reset the count.
        /// </summary>
        public void NewGame()
        {
            this.ClearPazzle();
            this.CreatePazzle();
            pLose = false;
            CountDowner = 6;
            tmrMain.Enabled = true;
            if (pazzleNewGameHandler != null) pazzleNewGameHandler(this, this.Clicks);
        }
        #region events
        /// <summary>
        /// Any tile swaps with the blank wherever it lies, and every click counts; clicking the
        /// blank changes only the count. The loop finds the clicked box's index (N counts from 1,
        /// hence N - 1), which becomes the new blank. The done event fires only for a solved grid
        /// with pLose false, and the click event always follows.
        /// </summary>
        private void pictureBox_Click(object sender, EventArgs e)
        {
            int N = 0;
            this.Clicks++;

            PictureBox o = (PictureBox)sender;
            SwitchSlices((PictureBox)PazzleSlices[BlankSliceNum], o);
            foreach (PictureBox p in PazzleSlices)
            {
                N++;
                if (p == o)
                {
                    BlankSliceNum = N - 1;
                    break;
                }
            }
            if (PazzleDoneCheck() & pLose == false & pazzleDoneHandler != null) { pazzleDoneHandler(this, this.Clicks); }
            if (pazzleClickHandler != null) pazzleClickHandler(this, this.Clicks);
        }
        #endregion
        /// <summary>
        /// True only when each position i holds the box tagged i, which puts the blank last.
        /// </summary>
        private bool PazzleDoneCheck()
        {
            bool B = true;
            for (int i = 0; i < pSize; i++)
            {
                if (int.Parse(((PictureBox)PazzleSlices[i]).Tag.ToString()) != i)
                {
                    B = false;
                }
            }
            return B;
        }
        /// <summary>
        /// Each step swaps the blank with a random cell anywhere in the grid and moves the blank
        /// there. R.Next can pick the blank's own cell, and then that step changes nothing. The
        /// &lt;= bound gives Level + 1 steps.
        /// </summary>
        public void PazzleMix()
        {
            Random R = new Random();
            int Old = BlankSliceNum;
            int Nex = 0;
            for (int n = 0; n <= Level; n++)
            {
                Nex = R.Next(0, pSize); // shuffle Level times using random numbers
                SwitchSlices((PictureBox)PazzleSlices[Old], (PictureBox)PazzleSlices[Nex]);
                Old = Nex;
                BlankSliceNum = Old;
            }
        }
        /// <summary>
        /// POld must be the blank: it takes PNew's image, and PNew is emptied, becoming the blank.
        /// Tags swap so each piece keeps its identity. With the blank at cell 55 and cell 54
        /// clicked, cell 55 ends tagged 54 and shows that piece, while cell 54 ends tagged 55 and
        /// empty.
        /// </summary>
        private void SwitchSlices(PictureBox POld, PictureBox PNew)
        {
            Int32 Tag = 0;

            POld.Image = PNew.Image;
            PNew.Image = null;

            Tag = int.Parse(PNew.Tag.ToString());
            PNew.Tag = POld.Tag;
            POld.Tag = Tag;

        }
        /// <summary>
        /// Only zero values are replaced, so sizes set by the settings form survive; the defaults
        /// are 25 x 25 tiles and a 7 x 8 grid.
        /// </summary>
        private void SetDefaultValues()
        {
            if (this.pWidth == 0) this.pWidth = 25;
            if (this.pHeight == 0) this.pHeight = 25;
            if (this.pXSize == 0) this.pXSize = 7;
            if (this.pYSize == 0) this.pYSize = 8;

        }
        # endregion

        public ucPazzleCtrl()
        {
            InitializeComponent();
        }

        private void tmrMain_Tick(object sender, EventArgs e)
        {
            CountDown();
        }

        #region Management
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (MainImage != null)) MainImage.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrMain = new System.Windows.Forms.Timer(this.components);
            this.lblCountDown = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tmrMain
            // 
            this.tmrMain.Interval = 1000;
            this.tmrMain.Tick += new System.EventHandler(this.tmrMain_Tick);
            // 
            // lblCountDown
            // 
            this.lblCountDown.BackColor = System.Drawing.Color.Transparent;
            this.lblCountDown.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lblCountDown.Location = new System.Drawing.Point(75, 62);
            this.lblCountDown.Name = "lblCountDown";
            this.lblCountDown.Size = new System.Drawing.Size(28, 32);
            this.lblCountDown.Text = "5";
            this.lblCountDown.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblCountDown.Visible = false;
            // 
            // ucPazzleCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblCountDown);
            this.Name = "ucPazzleCtrl";
            this.Size = new System.Drawing.Size(353, 258);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
