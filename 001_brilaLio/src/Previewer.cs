/*
 * Shows a PDF page preview with page navigation and zoom controls. The page count and page
 * rectangles come from the PdfPageInformer the owner sets, and drawing goes to the PagePreview
 * through the render event it is given. Showing the control fills the page box and the total-page
 * label. UpdatePreviewer then checks the box's number, sets the arrow buttons and calls
 * RenderIthPage, which resizes the viewer only when the page size changes. The page box text is
 * the shared state that the arrows, typing and the refresh path all read through PageNo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Forms;
using NorroRel.Windows.Forms;
using iTextSharp.text;
using WinApi = Elegant.Ui.WinApi;

namespace brilaLio
{
    class Previewer : UserControl
    {
        private PdfPageInformer pageInformer;
        private PagePreview.RenderEvent renderEvent;
        /// <summary>
        /// Starts true so that TextChanged events raised while the designer code or
        /// OnVisibleChanged fill the page box skip the balloon, the beep and the refresh. It is
        /// cleared only after OnVisibleChanged has run its own UpdatePreviewer.
        /// </summary>
        private bool pageNoBoxInitializing = true;
        /// <summary>
        /// Number of the page last passed to RenderIthPage. It can lag behind the box text when the
        /// typed number is out of range.
        /// </summary>
        private int currentPageNo = 1;

        private System.ComponentModel.IContainer components;
        private TransparentPanel NavigatePanel;
        private VistaStyleNextButton NextPage;
        private VistaStylePreviousButton PreviousPage;
        private NorroRel.Windows.Forms.TextBox PageNoBox;
        private System.Windows.Forms.Label NumberOfPagesLabel;
        private VistaStyleZoomInButton ZoomIn;
        private VistaStyleZoomOutButton ZoomOut;
        private PagePreview PageViewer;
        private VistaStyleFitToScreenButton FitToScreen;

        public int CurrentPageNo
        {
            get { return currentPageNo; }
        }

        /// <summary>
        /// Turns the box text into a number, giving 0 for empty or unparsable text, so such text
        /// fails the 1..NumberOfPages check in UpdatePreviewer.
        /// </summary>
        private int PageNo
        {
            get
            {
                if (string.IsNullOrEmpty(PageNoBox.Text)) return 0;
                int pageNo;
                return int.TryParse(PageNoBox.Text, out pageNo) ? pageNo : 0;
            }
        }

        public PdfPageInformer PageInformer
        {
            get { return pageInformer; }
            set { pageInformer = value; }
        }

        protected int NumberOfPages
        {
            get { return pageInformer.NumberOfPages; }
        }

        public PagePreview.RenderEvent RenderEvent
        {
            get { return renderEvent; }
            // Hands the event to the viewer first, then stores it for the getter.
            set
            {
                PageViewer.SetRenderEvent(value);
                renderEvent = value;
            }
        }

        public Previewer()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (DesignMode) return;

            if (Visible)
            {
                pageNoBoxInitializing = true;

                // Pads the count to four digits, so 37 pages shows as /0037.
                string format = "/{0:D4}";
                if ((pageInformer != null) && pageInformer.IsValid)
                {
                    // Cập nhật thông tin tổng số trang theo tài liệu đang xem.
                    NumberOfPagesLabel.Text = string.Format(format, pageInformer.NumberOfPages);

                    // Cập nhật số thứ tự của trang đầu tiên cần được xem.
                    int pageNo = 1;
                    // When the current page shows the grid's From column, the selected row's From
                    // value picks the start page. A value outside 1..NumberOfPages falls back to
                    // 1.
                    if (Global.CurrentPage.IsColumnVisible(Global.Grid.From))
                        pageNo = int.Parse(Global.Grid.From.GetValueAt(Global.Grid.SingleSelectedRowId).ToString());
                    if ((pageNo < 1) || (pageNo > pageInformer.NumberOfPages))
                        pageNo = 1;
                    PageNoBox.Text = pageNo.ToString();

                    // Cho phép chọn số trang từ ô nhập.
                    PageNoBox.Enabled = true;
                    // Limits typing to as many digits as the page count has, so 250 pages allows
                    // three characters.
                    PageNoBox.MaxLength = NumberOfPages.ToString().Length;
                    currentPageNo = pageNo;
                }
                else
                {
                    // Cập nhật thông tin số trang trong trường hợp tồi dẻ.
                    NumberOfPagesLabel.Text = string.Format(format, 0);
                    PageNoBox.Text = "0";

                    // Cấm việc chọn số trang từ ô nhập.
                    PageNoBox.Enabled = false;
                }

                UpdatePreviewer();
                pageNoBoxInitializing = false;
            }
            else
                // Xoá kích thước trang khi bộ xem đã bị ẩn.
                Global.MainWindow.ShowPageSize(0, 0);
        }

        private void PreviousPage_Click(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, which already runs a refresh. The arrows are
            // only enabled inside the valid range, so the new number stays within
            // 1..NumberOfPages.
            PageNoBox.Text = (PageNo - 1).ToString();
            UpdatePreviewer();
        }

        private void NextPage_Click(object sender, EventArgs e)
        {
            PageNoBox.Text = (PageNo + 1).ToString();
            UpdatePreviewer();
        }

        private void PageNoBox_TextChanged(object sender, EventArgs e)
        {
            if (pageNoBoxInitializing) return;

            // A non-numeric or out-of-range number still reaches UpdatePreviewer, which then
            // disables both arrows and leaves the last rendered page on screen.
            if (!IsValidPageNo(PageNoBox.Text))
            {
                PageNoBox.ShowBalloon(brilaLio.Properties.Resources.BadPageNo);
                WinApi.MessageBeep(0);
            }
            UpdatePreviewer();
        }

        private void PageNoBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;

            // Chỉ cho phép nhập chữ số và phím BackSpace là hợp lệ.
            if (!Char.IsDigit(ch) && (ch != '\b') && ((Control.ModifierKeys & (Keys.Control | Keys.Alt)) == 0))
            {
                e.Handled = true;
                WinApi.MessageBeep(0);
            }
        }

        private void ZoomIn_Click(object sender, EventArgs e)
        {
            PageViewer.ZoomPercent = GetNewZoom(PageViewer.ZoomPercent, true);
            UpdateZoomButtons();
        }

        private void ZoomOut_Click(object sender, EventArgs e)
        {
            PageViewer.ZoomPercent = GetNewZoom(PageViewer.ZoomPercent, false);
            UpdateZoomButtons();
        }

        private void FitToScreen_Click(object sender, EventArgs e)
        {
            PageViewer.Zoom = Zoom.FullPage;
        }

        /// <summary>
        /// Steps to the next table entry in the chosen direction, using strict comparisons. From
        /// 110, larger gives 120 and smaller gives 100. From exactly 100, larger gives 120 and
        /// smaller gives 90.
        /// </summary>
        private int GetNewZoom(int currentZoom, bool larger)
        {
            int[] levels = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 120, 140, 160, 180, 200,
                             250, 300, 350, 400, 450, 500, 600, 700, 800 };

            // Clamps at the ends of the table: 5 zoomed out returns 10, and 900 zoomed in returns
            // 800.
            if ((currentZoom <= 10) && !larger) return 10;
            if ((currentZoom >= 800) && larger) return 800;

            if (larger)
            {
                for (int i = 0; i < levels.Length; i++)
                    if (currentZoom < levels[i])
                        return levels[i];
            }
            else
            {
                for (int i = levels.Length - 1; i >= 0; i--)
                    if (currentZoom > levels[i])
                        return levels[i];
            }

            return 100;
        }

        #region Bộ xem trước
        public void UpdatePreviewer()
        {
            // A hidden previewer does nothing; OnVisibleChanged calls this again when the control
            // is shown.
            if (!Visible) return;

            // Số trang mới là hợp lệ để hiển thị?
            bool validPageNo = (PageNo >= 1) && (PageNo <= NumberOfPages);
            // Biến đổi trạng thái của các nút dịch chuyển trang theo kết quả kiểm tra.
            PreviousPage.Enabled = validPageNo && (PageNo > 1);
            // For page 1 of 5, Previous is disabled and Next is enabled. An invalid number
            // disables both.
            NextPage.Enabled = validPageNo && (PageNo < NumberOfPages);

            // Hiển thị trang mới theo số trang (nếu nằm trong phạm vi hợp lệ).
            if (validPageNo)
                RenderIthPage(PageNo);

            // Cập nhật trạng thái cho hai nút phóng to/thu nhỏ.
            UpdateZoomButtons();
        }

        private void RenderIthPage(int i)
        {
            iTextSharp.text.Rectangle pageRect = pageInformer.GetPageRectange(i);

            // Nếu trang mới không thực sự thay đổi kích thước.
            if (currentPageNo != i)
            {
                iTextSharp.text.Rectangle currentPageRectangle = pageInformer.GetPageRectange(currentPageNo);
                // Moving to a page of the same width and height only updates currentPageNo. The
                // viewer size, the zoom and the main window's page-size display stay as they are.
                if ((currentPageRectangle.Width == pageRect.Width) && (currentPageRectangle.Height == pageRect.Height))
                {
                    // Chỉ cần vẽ lại trên cùng kích thước trang.
                    currentPageNo = i;
                    return;
                }
            }

            // Kích thước trang mới so với trang cũ.
            XSize newPageSize = new XSize(pageRect.Width, pageRect.Height);

            // Đã thay đổi kích thước trang -> Thay đổi kích thước bộ xem.
            if (newPageSize != PageViewer.PageSize)
            {
                // Vẽ lại trang mới.
                PageViewer.PageSize = newPageSize;
                PageViewer.Zoom = Zoom.OriginalSize; // Cần nhảy qua loại phóng to khác
                PageViewer.Zoom = Zoom.FullPage;     // ... để bắt buộc phải vẽ lại trang.
            }

            // Thông báo kích thước trang cho main form.
            Global.MainWindow.ShowPageSize(pageRect.Width, pageRect.Height);

            // Bộ xem có dữ liệu đẹp để hiển thị.
            PageViewer.Invalidate();

            // Ghi lại lịch sử hiển thị.
            currentPageNo = i;
        }

        /// <summary>Kiểm tra xem chuỗi nhập vào có phải là số trang của tài liệu đang xem?</summary>
        /// <param name="text">Chuỗi đầu vào (để kiểm tra tính hợp lệ).</param>
        private bool IsValidPageNo(string text)
        {
            // The numeric check comes first, so int.Parse below only sees numeric text.
            if (!Helper.IsNumeric(text)) return false;

            int i = int.Parse(text);
            if ((i < 1) || (i > NumberOfPages)) return false;
            return true;
        }
        #endregion 

        /// <summary>
        /// The limits match the ends of the GetNewZoom table, 10 and 800 percent.
        /// </summary>
        private void UpdateZoomButtons()
        {
            ZoomIn.Enabled = PageViewer.ZoomPercent < 800;
            ZoomOut.Enabled = PageViewer.ZoomPercent > 10;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls: the viewer sits below the navigation panel and starts in FullPage
        /// mode at 40 percent. It also wires the click, text and key handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Previewer));
            this.PageViewer = new PdfSharp.Forms.PagePreview();
            this.NavigatePanel = new TransparentPanel();
            this.FitToScreen = new VistaStyleFitToScreenButton();
            this.ZoomOut = new VistaStyleZoomOutButton();
            this.ZoomIn = new VistaStyleZoomInButton();
            this.NumberOfPagesLabel = new System.Windows.Forms.Label();
            this.PreviousPage = new VistaStylePreviousButton();
            this.NextPage = new VistaStyleNextButton();
            this.PageNoBox = new NorroRel.Windows.Forms.TextBox(this.components);
            this.NavigatePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PageViewer
            // 
            this.PageViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PageViewer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PageViewer.DesktopColor = System.Drawing.Color.LightSkyBlue;
            this.PageViewer.Location = new System.Drawing.Point(0, 34);
            this.PageViewer.Name = "PageViewer";
            this.PageViewer.PageColor = System.Drawing.Color.White;
            this.PageViewer.PageSize = ((PdfSharp.Drawing.XSize)(resources.GetObject("PageViewer.PageSize")));
            this.PageViewer.Size = new System.Drawing.Size(820, 483);
            this.PageViewer.TabIndex = 3;
            this.PageViewer.Zoom = PdfSharp.Forms.Zoom.FullPage;
            this.PageViewer.ZoomPercent = 40;
            // 
            // NavigatePanel
            // 
            this.NavigatePanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.NavigatePanel.BackColor = System.Drawing.Color.Transparent;
            this.NavigatePanel.Controls.Add(this.FitToScreen);
            this.NavigatePanel.Controls.Add(this.ZoomOut);
            this.NavigatePanel.Controls.Add(this.ZoomIn);
            this.NavigatePanel.Controls.Add(this.NumberOfPagesLabel);
            this.NavigatePanel.Controls.Add(this.PreviousPage);
            this.NavigatePanel.Controls.Add(this.NextPage);
            this.NavigatePanel.Controls.Add(this.PageNoBox);
            this.NavigatePanel.Location = new System.Drawing.Point(218, 0);
            this.NavigatePanel.Name = "NavigatePanel";
            this.NavigatePanel.Size = new System.Drawing.Size(387, 33);
            this.NavigatePanel.TabIndex = 2;
            // 
            // FitToScreen
            // 
            this.FitToScreen.Id = "f4510140-cf62-4265-a77b-425a383de147";
            this.FitToScreen.Location = new System.Drawing.Point(329, 5);
            this.FitToScreen.Name = "FitToScreen";
            this.FitToScreen.Size = new System.Drawing.Size(26, 25);
            this.FitToScreen.TabIndex = 7;
            this.FitToScreen.Click += new System.EventHandler(this.FitToScreen_Click);
            // 
            // ZoomOut
            // 
            this.ZoomOut.Id = "67163497-d0d1-4967-ab86-316476332b07";
            this.ZoomOut.Location = new System.Drawing.Point(297, 5);
            this.ZoomOut.Name = "ZoomOut";
            this.ZoomOut.Size = new System.Drawing.Size(26, 25);
            this.ZoomOut.TabIndex = 6;
            this.ZoomOut.Click += new System.EventHandler(this.ZoomOut_Click);
            // 
            // ZoomIn
            // 
            this.ZoomIn.Id = "34014154-01cf-4b8e-a549-db5d085ec905";
            this.ZoomIn.Location = new System.Drawing.Point(265, 5);
            this.ZoomIn.Name = "ZoomIn";
            this.ZoomIn.Size = new System.Drawing.Size(26, 25);
            this.ZoomIn.TabIndex = 5;
            this.ZoomIn.Click += new System.EventHandler(this.ZoomIn_Click);
            // 
            // NumberOfPagesLabel
            // 
            this.NumberOfPagesLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.NumberOfPagesLabel.AutoSize = true;
            this.NumberOfPagesLabel.Location = new System.Drawing.Point(154, 10);
            this.NumberOfPagesLabel.Name = "NumberOfPagesLabel";
            this.NumberOfPagesLabel.Size = new System.Drawing.Size(36, 13);
            this.NumberOfPagesLabel.TabIndex = 3;
            this.NumberOfPagesLabel.Text = "/0000";
            // 
            // PreviousPage
            // 
            this.PreviousPage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.PreviousPage.Id = "80b53f41-e720-43c3-b361-b3392600b926";
            this.PreviousPage.Location = new System.Drawing.Point(32, 5);
            this.PreviousPage.Name = "PreviousPage";
            this.PreviousPage.Size = new System.Drawing.Size(59, 24);
            this.PreviousPage.TabIndex = 1;
            this.PreviousPage.Click += new System.EventHandler(this.PreviousPage_Click);
            // 
            // NextPage
            // 
            this.NextPage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.NextPage.Id = "9e065b8a-73a0-4729-b255-bff23e269cbe";
            this.NextPage.Location = new System.Drawing.Point(201, 5);
            this.NextPage.Name = "NextPage";
            this.NextPage.Size = new System.Drawing.Size(59, 24);
            this.NextPage.TabIndex = 0;
            this.NextPage.Click += new System.EventHandler(this.NextPage_Click);
            // 
            // PageNoBox
            // 
            this.PageNoBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.PageNoBox.Location = new System.Drawing.Point(109, 7);
            this.PageNoBox.Name = "PageNoBox";
            this.PageNoBox.Size = new System.Drawing.Size(38, 20);
            this.PageNoBox.TabIndex = 2;
            this.PageNoBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.PageNoBox.TextChanged += new System.EventHandler(this.PageNoBox_TextChanged);
            this.PageNoBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PageNoBox_KeyPress);
            // 
            // Previewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.PageViewer);
            this.Controls.Add(this.NavigatePanel);
            this.Name = "Previewer";
            this.Size = new System.Drawing.Size(823, 520);
            this.NavigatePanel.ResumeLayout(false);
            this.NavigatePanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
