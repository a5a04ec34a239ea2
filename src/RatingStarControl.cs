/*
 * Builds a star-rating control: a row of picture boxes (one per rating text, or five when no texts
 * are given) followed by a label for the chosen star's text. Hover, leave and click handlers swap
 * each star between off, over and on images. A click stores the zero-based index and sets the
 * clicked box's Name to "clicked". The leave handler searches for that marker to redraw the
 * selection, so the handlers share state through the boxes' Names and rely on their left-to-right
 * order in Controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RatingStar
{
    /// <summary>
    /// 包含星评分控制器的用户控件
    /// </summary>
    public class RatingStarControl: UserControl
    {
        private int _spareWidth = 3;
        private bool _isShowText = true;
        private Label _lblText = null;
        /// <summary>
        /// -1 until a star is clicked, then the clicked star's zero-based position among the
        /// picture boxes.
        /// </summary>
        private int _SelectedStarIndex = -1;
        private string[] _starTextArrary=null;
        private System.ComponentModel.IContainer components = null;
        public RatingStarControl() : this(3,null,0)
        {}

        /**
         * 
         *<summary>建构函数</summary>
         **/
        public RatingStarControl(int spareWidth, string[] starTextArrary,int width)
        {
            
            // A non-positive width lets the control size itself to its stars and label; otherwise
            // the height is fixed at 20.
            if (width <=0 )
            {
                this.AutoSize = true;
                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }
            else
            {
                this.Size = new Size(width, 20);
            }
            _spareWidth = spareWidth;
            _starTextArrary = starTextArrary;
            
            // Must run after the fields are set, since the star count and spacing come from them.
            InitializeComponent();

            
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Star i sits at x = i * (_spareWidth + 17); with spacing 3 the fifth star starts at 80
        /// and the label at 103.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            int count = _starTextArrary==null ? 5:_starTextArrary.Length;
            int spare = 0;
            int pictureBoxWidth = 17;
            for (int i = 0; i < count; i++)
            {
                PictureBox pictureBoxObj = new PictureBox();
                pictureBoxObj.Image = global::RatingStar.Properties.Resources.rating_off;
                pictureBoxObj.Location = new System.Drawing.Point(spare, 0);
                pictureBoxObj.Name = "";
                pictureBoxObj.Size = new System.Drawing.Size(pictureBoxWidth, 16);
                pictureBoxObj.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
                pictureBoxObj.Click += new System.EventHandler(this.pictureBoxObj_Click);
                pictureBoxObj.MouseHover += new System.EventHandler(this.pictureBoxObj_MouseHover);
                pictureBoxObj.MouseLeave += new System.EventHandler(this.pictureBoxObj_MouseLeave);
                pictureBoxObj.TabIndex = 0;
                pictureBoxObj.TabStop = false;
                this.Controls.Add(pictureBoxObj);
                spare = spare + _spareWidth + pictureBoxWidth;
            }

            if(_isShowText)
            {
                _lblText = new Label();
                _lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                _lblText.AutoSize = true;
                spare += _spareWidth;
                _lblText.Location = new Point(spare,3);
                this.Controls.Add(this._lblText);
            }
            

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "RatingStarControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 鼠标离开图片的事件
        /// </summary>
        /// <param name="sender">图片对象</param>
        /// <param name="e">事件对象</param>
        private void pictureBoxObj_MouseLeave(object sender, EventArgs e)
        {
            int index = 0;
            int lastclicked = 0;
            bool foundclicked = false;
            // Walking from last to first, index counts stars from the right. The clicked star and
            // every star to its left are drawn on, and those to its right are drawn off. With five
            // stars and the third clicked, lastclicked is 2. With no clicked star, all are off.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                Control ctrl = this.Controls[i];

                if (ctrl is PictureBox)
                {
                    PictureBox pictureBox = ctrl as PictureBox;
                    if (pictureBox.Name == "clicked")
                    {
                        lastclicked = index;
                        foundclicked = true;
                
                    }
                    pictureBox.Image = (index >= lastclicked && foundclicked) ? global::RatingStar.Properties.Resources.rating_on
                    : global::RatingStar.Properties.Resources.rating_off;
                    index++;

                }
            }

            // Replaces the hover text with the clicked star's text, or clears it when nothing is
            // clicked.
            ShowSelectedStarText(_SelectedStarIndex);

        }

        /**
         * 鼠标移到图片上
         * */
        private void pictureBoxObj_MouseHover(object sender, EventArgs e)
        {
            PictureBox pictureBoxObj = sender as PictureBox;

            int index = 0;
            // Stars up to and including the hovered one get the over image; the break leaves later
            // stars unchanged.
            foreach (Control control in this.Controls)
            {
                if (control is PictureBox)
                {
                    PictureBox _pictureBoxObj = control as PictureBox;
                    _pictureBoxObj.Image = global::RatingStar.Properties.Resources.rating_over;

                    if (_pictureBoxObj == pictureBoxObj)
                    {
                        ShowSelectedStarText(index);
                        break;
                    }
                    index++;
            }
            }

        }

        private void pictureBoxObj_Click(object sender, EventArgs e)
        {
            PictureBox pictureBoxObj = sender as PictureBox;

            int index = 0;
            // While found is false, every star is drawn on. After the match, the field holds the
            // clicked index and later stars are drawn off. For example, clicking the third of five
            // lights stars one to three.
            _SelectedStarIndex=0;
            bool found = false;
            foreach (Control control in this.Controls)
            {
                if (control is PictureBox)
                {
                    PictureBox _pictureBoxObj = control as PictureBox;
                    _pictureBoxObj.Image = (index > _SelectedStarIndex && found) ?
                        global::RatingStar.Properties.Resources.rating_off : global::RatingStar.Properties.Resources.rating_on;
                    if (_pictureBoxObj == pictureBoxObj)
                    {
                        _SelectedStarIndex = index;
                        found = true;

                        // The marker the leave handler looks for; other stars have it cleared.
                        _pictureBoxObj.Name = "clicked";

                        ShowSelectedStarText(_SelectedStarIndex);
                    }
                    else
                    {
                        _pictureBoxObj.Name = "";
                    }
                    index++;


                }

            }

        }
        /// <summary>
        /// 设置选定的星上显示的文本
        /// </summary>
        /// <param name="selIndex"></param>
        private void ShowSelectedStarText(int selIndex)
        {
            // A null text array or an out-of-range index leaves the label text unchanged.
            if (selIndex == -1)
            {
                _lblText.Text = string.Empty;
            }
            else if(_starTextArrary!=null && _lblText!=null && (selIndex >=0 && selIndex < _starTextArrary.Length))
            {
                _lblText.Text = _starTextArrary[selIndex];
            }
        }


        /// <summary>
        /// 选择的等级所显示的文本
        /// </summary>
        public string SelectedStarText
        {
            get
            {

                return _lblText == null ? string.Empty : _lblText.Text;
            }
        }

        /// <summary>
        /// 选择的star index
        /// </summary>
        public int SelectedStarIndex
        {
            get {
                return _SelectedStarIndex; }
        }

    }//end class


}
